/*
 * Serializable base model whose constructor stamps CreateOn with the local time, so every new
 * instance starts with its creation time and Creater is left for callers to fill.
 */
using System;
using System.Runtime.Serialization;

namespace PELTEFEN.Report.Model
{
    [Serializable]
    [DataContract]
    public class BaseModel
    {
        public BaseModel()
        {
            this.CreateOn = DateTime.Now;
        }

        [DataMember]
        public virtual string Creater
        {
            get;
            set;
        }

        [DataMember]
        public virtual DateTime CreateOn
        {
            get;
            set;
        }
    }
}
