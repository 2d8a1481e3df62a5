/*
 * Describes a connection to a data server: type, host, port, credentials, database, a Label and a
 * free-form OtherAttr string. GetServerTypes builds a map from each DataServerType number to its
 * member name on the first call and hands back that same dictionary on later calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    [Serializable]
    [DataContract]
    public class DataServer
    {
        /// <summary>
        /// Default numbering applies, from Mysql 0 to Cgi 5; GetServerTypes uses these numbers as
        /// its keys.
        /// </summary>
        public enum DataServerType
        {
            Mysql,
            Oracle,
            Sqlserver,
            Npgsql,
            WebService,
            Cgi
        }

        /// <summary>
        /// Built lazily and shared; it is filled before it is shared, so that concurrent first
        /// callers each see a whole collection.
        /// </summary>
        private static Dictionary<int, string> serverTypeCollection = null;

        [DataMember]
        public int Id
        {
            get;
            set;
        }

        [DataMember]
        public string DisplayName
        {
            get;
            set;
        }

        [DataMember]
        public string Label
        {
            get;
            set;
        }

        [DataMember]
        public DataServerType ServerType
        {
            get;
            set;
        }

        [DataMember]
        public string Host
        {
            get;
            set;
        }

        [DataMember]
        public int Port
        {
            get;
            set;
        }

        [DataMember]
        public string User
        {
            get;
            set;
        }

        [DataMember]
        public string Password
        {
            get;
            set;
        }

        [DataMember]
        public string DataBase
        {
            get;
            set;
        }

        [DataMember]
        public string OtherAttr
        {
            get;
            set;
        }

        /// <summary>
        /// Example result: 0 maps to Mysql, 2 to Sqlserver and 5 to Cgi. Callers receive the shared
        /// dictionary itself, so any change a caller makes to it is seen by every later caller.
        /// </summary>
        public static Dictionary<int, string> GetServerTypes()
        {
            if (serverTypeCollection == null)
            {
                var types = new Dictionary<int, string>();
                string[] names = Enum.GetNames(typeof(DataServerType));

                foreach (string name in names)
                {
                    // Enum.Parse turns each name back into its member, and the cast gives the
                    // number used as key; all six members have distinct values, so Add meets no
                    // duplicate key.
                    int key = (int)Enum.Parse(typeof(DataServerType), name);
                    types.Add(key, name);
                }
                serverTypeCollection = types;

            }


            return serverTypeCollection;
        }
 

    }
}
