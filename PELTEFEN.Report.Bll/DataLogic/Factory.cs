/*
 * Runs configured table transforms by name. Each name is resolved to a class in the DataLogic
 * namespace of this assembly, created by reflection and run, and the array overload feeds each
 * result into the next logic in order.
 */
namespace PELTEFEN.Report.Bll.DataLogic
{
    using System;
    using PELTEFEN.Report.Model;
    
    internal static class Factory
    {
        public static ReportData Run(ReportDataParam.LogicConfig logic, ReportData data)
        {
            // A blank name skips the step and passes the data through.
            if (string.IsNullOrWhiteSpace(logic.Name))
                return data;

            var type = typeof(BaseLogic).Assembly.GetType("PELTEFEN.Report.Bll.DataLogic." + logic.Name);
            var logicObject = (BaseLogic)Activator.CreateInstance(type);
            return logicObject.Run(logic, data);
        }

        public static ReportData Run(ReportDataParam.LogicConfig[] logics, ReportData data)
        {
            if (logics != null)
            {
                foreach (var logic in logics)
                    data = Run(logic, data);
            }
            
            return data;
        }
    }
}
