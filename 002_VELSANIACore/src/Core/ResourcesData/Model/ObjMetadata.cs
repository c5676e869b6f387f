/*
 * Describes one metadata field: labels, value type, unit, precision and step, plus read-only,
 * required and multi-line flags.
 */
using VELSANIA.Core.ResourcesData.Controller;

namespace VELSANIA.Core.ResourcesData.Model
{
    public class ObjMetadata
    {
        public string Id { get; set; }

        public string Category { get; set; }

        public string Name { get; set; }

        public string DisplayCategory { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public ValueDataType ValueType { get; set; }

        public bool ReadOnly { get; set; }

        public bool Required { get; set; }

        public bool MultiLine { get; set; }

        public string Parent { get; set; }

        public string UnitId { get; set; }

        public int Precision { get; set; }

        public decimal StepPoint { get; set; }

        /// <summary>
        /// Defaults leave the field editable, optional, single-line and without decimals. Parent
        /// starts as an empty string rather than null.
        /// </summary>
        public ObjMetadata()
        {
            ReadOnly = false;
            Precision = 0;
            Required = false;
            MultiLine = false;
            Parent = string.Empty;
        }
    }
}
