// Stand-in for the DoNet.Common library (DoNet.Common.DbUtility): a small ORM over ADO.NET, written from this program's
// calls. MySqlConnector serves the config DB and Mysql data servers, Npgsql serves Npgsql, and the framework's SqlClient
// and OracleClient serve Sqlserver and Oracle.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using DoNet.Common.Data;

namespace DoNet.Common.DbUtility
{
    public static class DbFactory
    {
        /// <summary>
        /// Opens the connection string of that name in the config file, on MariaDB.
        /// </summary>
        public static DbORM CreateDbORM(string name)
        {
            var db = new DbORM();
            db.ConnectionString = ConfigurationManager.ConnectionStrings[name].ConnectionString;
            return db;
        }

        public static DbORM CreateDbORM()
        {
            return new DbORM();
        }
    }

    /// <summary>
    /// A DB proxy server is outside this program: the values are kept and the connection is made directly.
    /// </summary>
    public class DBInfo
    {
        public bool IsProxy { get; set; }

        public string ProxyUrl { get; set; }
    }

    public class DbORM
    {
        private string serverType = "Mysql";

        public DbORM()
        {
            DBInfo = new DBInfo();
        }

        public DBInfo DBInfo { get; private set; }

        internal string ConnectionString { get; set; }

        /// <summary>
        /// type is a DataServerType name: Mysql, Npgsql, Sqlserver or Oracle.
        /// </summary>
        public void SetConnection(string type, string host, int port, string user, string password, string database, string otherAttr)
        {
            serverType = type;
            switch (type)
            {
                case "Mysql":
                    ConnectionString = string.Format("Server={0};Port={1};User ID={2};Password={3};Database={4};", host, port > 0 ? port : 3306, user, password, database);
                    break;
                case "Npgsql":
                    ConnectionString = string.Format("Host={0};Port={1};Username={2};Password={3};Database={4};", host, port > 0 ? port : 5432, user, password, database);
                    break;
                case "Sqlserver":
                    ConnectionString = string.Format("Data Source={0}{1};User ID={2};Password={3};Initial Catalog={4};", host, port > 0 ? "," + port : "", user, password, database);
                    break;
                case "Oracle":
                    ConnectionString = string.Format("Data Source=(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT={1}))(CONNECT_DATA=(SERVICE_NAME={4})));User Id={2};Password={3};", host, port > 0 ? port : 1521, user, password, database);
                    break;
                default:
                    throw new NotSupportedException("不支持的数据库类型:" + type);
            }
            ConnectionString += otherAttr;
        }

        public List<T> GetDataCollection<T>() where T : new()
        {
            return GetDataCollection<T>(null);
        }

        public List<T> GetDataCollection<T>(Expression<Func<T, bool>> where) where T : new()
        {
            var mapper = DBMappingInfo.Get<T>();
            var parameters = new Dictionary<string, object>();
            var sql = "select * from " + mapper.TableName + Where(where, mapper, parameters);
            return Query<T>(sql, mapper.Mapping, parameters);
        }

        public T GetData<T>(Expression<Func<T, bool>> where) where T : new()
        {
            return GetDataCollection(where).FirstOrDefault();
        }

        public T GetDataBySql<T>(string sql, string mapping = null, Dictionary<string, object> parameters = null) where T : new()
        {
            return Query<T>(sql, mapping, parameters).FirstOrDefault();
        }

        public List<T> GetDataCollectionBySql<T>(string sql, string mapping = null, Dictionary<string, object> parameters = null) where T : new()
        {
            return Query<T>(sql, mapping, parameters);
        }

        /// <summary>
        /// page counts from 1.
        /// </summary>
        public PageData<T> SearchDataPage<T>(string table, string fields, string where, int page, int count, string orderBy, string mapping, Dictionary<string, object> parameters) where T : new()
        {
            page = Math.Max(page, 1);
            var condition = string.IsNullOrWhiteSpace(where) ? "" : " where " + where;
            var total = Convert.ToInt32(ExecuteScalar("select count(0) from " + table + condition, parameters));
            var sql = "select " + fields + " from " + table + condition + (string.IsNullOrWhiteSpace(orderBy) ? "" : " order by " + orderBy) + " limit " + (page - 1) * count + "," + count;
            return new PageData<T>
            {
                Data = Query<T>(sql, mapping, parameters),
                DataCount = total,
                PageCount = count > 0 ? (total + count - 1) / count : 0,
                Index = page
            };
        }

        public PageData<T> Search<T>() where T : new()
        {
            var data = GetDataCollection<T>();
            return new PageData<T> { Data = data, DataCount = data.Count, PageCount = 1, Index = 1 };
        }

        /// <summary>
        /// A primary int key that is 0 is left out, so the table gives it.
        /// </summary>
        public int Insert(object model)
        {
            return Run(model, (conn, sql, parameters) => Command(conn, sql, parameters).ExecuteNonQuery());
        }

        public int InsertWithIdentity(object model)
        {
            return Run(model, (conn, sql, parameters) =>
            {
                Command(conn, sql, parameters).ExecuteNonQuery();
                return Convert.ToInt32(Command(conn, "select last_insert_id()", null).ExecuteScalar());
            });
        }

        public int Update(object model)
        {
            var mapper = Mapper(model.GetType());
            var parameters = new Dictionary<string, object>();
            var sets = new List<string>();
            var keys = new List<string>();
            foreach (var f in mapper.Fields)
            {
                var name = "@p" + parameters.Count;
                parameters.Add(name, Value(f.Item2.GetValue(model)));
                (f.Item3 ? keys : sets).Add("`" + f.Item1 + "`=" + name);
            }
            var sql = "update " + mapper.TableName + " set " + string.Join(",", sets) + " where " + string.Join(" and ", keys);
            return ExecuteNonQuery(sql, parameters);
        }

        public int Delete<T>(Expression<Func<T, bool>> where) where T : new()
        {
            var mapper = DBMappingInfo.Get<T>();
            var parameters = new Dictionary<string, object>();
            return ExecuteNonQuery("delete from " + mapper.TableName + Where(where, mapper, parameters), parameters);
        }

        public object ExecuteScalar(string sql, Dictionary<string, object> parameters = null)
        {
            using (var conn = Open())
            {
                return Command(conn, sql, parameters).ExecuteScalar();
            }
        }

        public int ExecuteNonQuery(string sql, Dictionary<string, object> parameters = null)
        {
            using (var conn = Open())
            {
                return Command(conn, sql, parameters).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs the statements in one transaction and gives the rows they changed.
        /// </summary>
        public int ExecuteSql(List<string> sqls)
        {
            using (var conn = Open())
            using (var transaction = conn.BeginTransaction())
            {
                var rows = 0;
                foreach (var sql in sqls)
                {
                    var cmd = Command(conn, sql, null);
                    cmd.Transaction = transaction;
                    rows += cmd.ExecuteNonQuery();
                }
                transaction.Commit();
                return rows;
            }
        }

        public DataSet GetDataSet(string sql, Dictionary<string, object> parameters)
        {
            var ds = new DataSet();
            using (var conn = Open())
            using (var reader = Command(conn, sql, parameters).ExecuteReader())
            {
                do
                {
                    var table = ds.Tables.Add("Table" + (ds.Tables.Count > 0 ? ds.Tables.Count.ToString() : ""));
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        var name = reader.GetName(i);
                        table.Columns.Add(table.Columns.Contains(name) ? name + i : name, reader.GetFieldType(i));
                    }
                    var values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                }
                while (reader.NextResult());
            }
            return ds;
        }

        private List<T> Query<T>(string sql, string mapping, Dictionary<string, object> parameters) where T : new()
        {
            if (string.IsNullOrWhiteSpace(mapping))
            {
                mapping = DBMappingInfo.Get<T>().Mapping;
            }
            var properties = new Dictionary<string, System.Reflection.PropertyInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in mapping.Split(','))
            {
                var parts = pair.Split('=');
                properties[parts[0]] = typeof(T).GetProperty(parts[1]);
            }
            var result = new List<T>();
            using (var conn = Open())
            using (var reader = Command(conn, sql, parameters).ExecuteReader())
            {
                while (reader.Read())
                {
                    var model = new T();
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        System.Reflection.PropertyInfo property;
                        if (!reader.IsDBNull(i) && properties.TryGetValue(reader.GetName(i), out property))
                        {
                            property.SetValue(model, ToType(reader.GetValue(i), property.PropertyType));
                        }
                    }
                    result.Add(model);
                }
            }
            return result;
        }

        private static object ToType(object value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                return Enum.ToObject(type, Convert.ToInt64(value));
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static object Value(object value)
        {
            return value is Enum ? Convert.ToInt32(value) : (value ?? DBNull.Value);
        }

        private int Run(object model, Func<DbConnection, string, Dictionary<string, object>, int> execute)
        {
            var mapper = Mapper(model.GetType());
            var parameters = new Dictionary<string, object>();
            var columns = new List<string>();
            foreach (var f in mapper.Fields)
            {
                var value = f.Item2.GetValue(model);
                if (f.Item3 && value is int && (int)value == 0)
                {
                    continue;
                }
                columns.Add("`" + f.Item1 + "`");
                parameters.Add("@p" + parameters.Count, Value(value));
            }
            var sql = "insert into " + mapper.TableName + "(" + string.Join(",", columns) + ") values(" + string.Join(",", parameters.Keys) + ")";
            using (var conn = Open())
            {
                return execute(conn, sql, parameters);
            }
        }

        private static DBMappingInfo Mapper(Type type)
        {
            var get = typeof(DBMappingInfo).GetMethod("Get").MakeGenericMethod(type);
            return (DBMappingInfo)get.Invoke(null, null);
        }

        /// <summary>
        /// Turns the lambda's comparisons of columns with values into a WHERE clause with parameters.
        /// </summary>
        private static string Where<T>(Expression<Func<T, bool>> where, DBMappingInfo mapper, Dictionary<string, object> parameters)
        {
            return where == null ? "" : " where " + Sql(where.Body, mapper, parameters);
        }

        private static string Sql(Expression e, DBMappingInfo mapper, Dictionary<string, object> parameters)
        {
            var binary = e as BinaryExpression;
            if (binary != null)
            {
                string op;
                switch (binary.NodeType)
                {
                    case ExpressionType.AndAlso: op = " and "; break;
                    case ExpressionType.Equal: op = "="; break;
                    default: throw new NotSupportedException(binary.NodeType.ToString());
                }
                return "(" + Sql(binary.Left, mapper, parameters) + op + Sql(binary.Right, mapper, parameters) + ")";
            }
            var operand = e.NodeType == ExpressionType.Convert ? ((UnaryExpression)e).Operand : e;
            var member = operand as MemberExpression;
            if (member != null && member.Expression is ParameterExpression)
            {
                return "`" + mapper.Fields.First(f => f.Item2.Name == member.Member.Name).Item1 + "`";
            }
            var name = "@w" + parameters.Count;
            parameters.Add(name, Value(Expression.Lambda(e).Compile().DynamicInvoke()));
            return name;
        }

        private DbConnection Open()
        {
            DbConnection conn;
            switch (serverType)
            {
                case "Npgsql": conn = new Npgsql.NpgsqlConnection(ConnectionString); break;
                case "Sqlserver": conn = new System.Data.SqlClient.SqlConnection(ConnectionString); break;
#pragma warning disable 618
                case "Oracle": conn = new System.Data.OracleClient.OracleConnection(ConnectionString); break;
#pragma warning restore 618
                default: conn = new MySqlConnector.MySqlConnection(ConnectionString); break;
            }
            conn.Open();
            return conn;
        }

        private static DbCommand Command(DbConnection conn, string sql, Dictionary<string, object> parameters)
        {
            var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            if (parameters != null)
            {
                foreach (var p in parameters)
                {
                    var parameter = cmd.CreateParameter();
                    parameter.ParameterName = p.Key;
                    parameter.Value = Value(p.Value);
                    if (parameter is Npgsql.NpgsqlParameter && p.Value is string)
                    {
                        // Untyped, as a quoted literal is, so that PostgreSQL reads the text as the type it meets.
                        ((Npgsql.NpgsqlParameter)parameter).NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
                    }
                    cmd.Parameters.Add(parameter);
                }
            }
            return cmd;
        }
    }
}
