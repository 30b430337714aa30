/*
 * Response carrying settings as string key/value pairs; Static_RuntimeVariable.CommonSettings
 * stores such a list.
 */
using System.Collections.Generic;

namespace Models
{
    public class Sett_CommonKeyVal_Response : ResponseBase
    {
        public List<Sett_CommonKeyVal> datalist { get; set; }
        public class Sett_CommonKeyVal
        {
            public string SettKey { get; set; }
            public string SettValue { get; set; }
        }
    }
}
