/*
 * Flat, serializable copy of a key-info definition, holding display labels, icons, value type,
 * ordering, line styling and parent link. It also builds SELECT statements over key-info or
 * key-value tables. `GetQueryForAll` aliases the table as "ki", and the two filtered queries
 * append WHERE clauses that depend on that alias. Only the id filter escapes quotes in its value,
 * and the read-only filter uses the fixed literals '1' and '0'.
 */
using System;
using System.Runtime.Serialization;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.ResourcesData.Model
{
    [DataContract]
    public class KeyInfosView: IKeyInfo
    {
        [DataMember] public string Id { get; set; }

        [DataMember] public string Category { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public string Group { get; set; }

        [DataMember] public string DisplayCategory { get; set; }

        [DataMember] public string DisplayGroup { get; set; }

        [DataMember] public string DisplayName { get; set; }

        [DataMember] public string Description { get; set; }

        [DataMember] public string KeyIcon { get; set; }

        [DataMember] public string GroupIcon { get; set; }

        [DataMember] public string CategoryIcon { get; set; }

        [DataMember] public string ValueType { get; set; }

        [DataMember] public string KeyValueType { get; set; }

        [DataMember] public bool ReadOnly { get; set; }

        [DataMember] public string DefaultValue { get; set; }

        [DataMember] public decimal StepPoint { get; set; }

        [DataMember] public bool Required { get; set; }

        [DataMember] public bool Advanced { get; set; }

        [DataMember] public int KeyOrder { get; set; }
        
        [DataMember] public string LineType { get; set; }

        [DataMember] public string LineStyle { get; set; }

        [DataMember] public string LineColor { get; set; }

        [DataMember] public string Parent { get; set; }

        [DataMember] public bool MultiLine { get; set; }

        public KeyInfosView()
        {

        }

        /// <summary>
        /// Copies every `IKeyInfo` member one by one, so a member added to the interface also needs
        /// a line here.
        /// </summary>
        public KeyInfosView(IKeyInfo ki)
        {
            Id = ki.Id;
            Category = ki.Category;
            Name = ki.Name;
            Group = ki.Group;
            DisplayCategory = ki.DisplayCategory;
            DisplayGroup = ki.DisplayGroup;
            DisplayName = ki.DisplayName;
            Description = ki.Description;
            KeyIcon = ki.KeyIcon;
            GroupIcon = ki.GroupIcon;
            CategoryIcon = ki.CategoryIcon;
            ValueType = ki.ValueType;
            KeyValueType = ki.KeyValueType;
            ReadOnly = ki.ReadOnly;
            DefaultValue = ki.DefaultValue;
            StepPoint = ki.StepPoint;
            Required = ki.Required;
            Advanced = ki.Advanced;
            KeyOrder = ki.KeyOrder;
            LineType = ki.LineType;
            LineStyle = ki.LineStyle;
            LineColor = ki.LineColor;
            Parent = ki.Parent;
            MultiLine = ki.MultiLine;
        }

        /// <summary>
        /// The "ki" alias is required by the WHERE clauses that `GetQueryForKiWithReadOnly` and
        /// `GetQueryForKvWithId` append.
        /// </summary>
        public string GetQueryForAll(string kiTableName)
        {
            var query = "SELECT * FROM {0} ki";
            return string.Format(query, kiTableName);
        }

        public string GetQueryForKiWithReadOnly(string kiTableName, bool readOnly)
        {
            // The table name is already substituted here, so the second `string.Format` below
            // fills only the new `{0}`.
            var query = GetQueryForAll(kiTableName);
            query += " WHERE ki.ReadOnly = '{0}'";
            // The boolean is written as the quoted text '1' or '0', for example "SELECT * FROM T
            // ki WHERE ki.ReadOnly = '1'".
            return string.Format(query, readOnly ? "1" : "0");
        }

        public string GetQueryForKvWithId(string kvTableName, string id)
        {
            // The key-value table is also aliased "ki", because the query is built through
            // `GetQueryForAll`.
            var query = GetQueryForAll(kvTableName);
            query += " WHERE ki.Id = '{0}'";
            // Single quotes in the id are doubled, so "a'b" becomes 'a''b'. A null id formats as
            // ''.
            return string.Format(query, id?.Replace("'", "''"));
        }
    }
}
