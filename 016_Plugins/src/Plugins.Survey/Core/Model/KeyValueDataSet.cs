namespace VELSANIA.Plugins.Survey.Core.Model
{
    public class KeyValueDataSet
    {
        public string LocationGuid { get; set; }
        public string KeyInfo { get; set; }
        public string KeyInfoCategory { get; set; }
        public string KeyInfoName { get; set; }
        public string Value { get; set; }
        public string PreviousValue { get; set; }
        public string Guid { get; set; }
        public string DisplayName { get; set; }
        public bool HasRegistrations { get; set; }
    }
}
