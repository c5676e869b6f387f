/*
 * Holds one parsed response: its objects, their key-value rows, the server process time, and
 * whether the response is the complete set. Both lists start empty, so readers can take Count
 * without checking for null.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
    public class ObjKeyValueContainer<TObjTable, TObjKeyValueTable> where TObjTable : IRichedObject, new()
                                                                    where TObjKeyValueTable : IObjKeyValue, new()
    {
        public List<TObjTable> ObjectList { get; set; }
        public List<TObjKeyValueTable> ObjKeyValueList { get; set; }
        public DateTimeOffset ProcessTime { get; set; }
        public bool IsFullList { get; set; }

        public ObjKeyValueContainer()
        {
            ObjectList = new List<TObjTable>();
            ObjKeyValueList = new List<TObjKeyValueTable>();
        }
    }
}
