/*
 * Loads enum definitions with their values, turns stored integer values into display text, and
 * converts between combined integers, value lists and list indexes for selection controls. GetEnum
 * reads the local server database directly on the calling thread. GetData queues work on a request
 * thread, which either reads the same database or runs a remote GetSingleEnumsCommand, and then
 * raises OnDataLoading and OnData on the respond thread. Combinable enums are treated as bit
 * flags, so one stored value can hold several entries. For the insemination enum, the value from
 * GetArtificialOrNaturalType is dropped from value lists and shown as 0 when the SOW server plugin
 * is version 2.4 or later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Plugins;

namespace VELSANIA.Core.ResourcesData.Controller.Enum
{
    /// <summary>
    /// Both event handlers are invoked only through BeginInvokeOnRespondThread, never directly on
    /// the request thread.
    /// </summary>
    public class EnumDataController: BaseResourcesDataController, IRequestRespond
    {
        /// <summary>
        /// Raised once per GetData request; the args carry an EnumsObject that stays unfilled when
        /// nothing was found.
        /// </summary>
        public event Action<object, EnumDataEventArgs> OnData;
        /// <summary>
        /// Raised at the start of each background action, before any database read or command runs.
        /// </summary>
        public event Action<object> OnDataLoading;

        public EnumDataController()
        {

        }

        /// <summary>
        /// Returns null when no enum row has this id; otherwise the values are filtered for
        /// insemination before they are wrapped.
        /// </summary>
        public EnumsObject GetEnum(string id)
        {
            var e = CoreManager.Instance.ServerDb.DbAccess.Find<EnumsTable>(id);
            if (e != null)
            {
                var values = CoreManager.Instance.ServerDb.DbAccess.Query<EnumValuesTable>(new EnumValuesTable().GetQueryForType(e.Id));
                RemoveUnsupportInseminationType(id, values);

                var data = new EnumsObject();
                data.Id = e.Id;
                data.Combinable = e.Combinable;
                data.Values = values;

                return data;
            }
            return null;
        }

        public string GetEnumDisplay(EnumsObject enumsObj, int value)
        {
            // The insemination id is compared case-insensitively; on newer SOW plugins a stored
            // value equal to GetArtificialOrNaturalType is mapped to 0 before lookup.
            if (enumsObj != null && string.Compare(enumsObj.Id, GetInseminationEnumId(), true) == 0) {
                value = ReplaceArtificialOrNaturalToNone(value);
            }

            if (enumsObj != null && enumsObj.Values != null)
            {
                if (enumsObj.Combinable)
                {
                    // Picks every entry whose bits are all set in value: with entries 1, 2, 4 and
                    // value 5, the names of 1 and 4 are joined with ", ". An entry of 0 always
                    // matches, and the result can be an empty string.
                    var displayName = enumsObj.Values.Where(i => (i.Value & value) == i.Value).Select(j => j.DisplayName);
                    return string.Join(", ", displayName);
                }
                var valueData = enumsObj.Values.FirstOrDefault(i => i.Value == value);
                if (valueData != null)
                {
                    return valueData.DisplayName;
                }
            }
            // Reached when the enum or its values are missing, or when a non-combinable value has
            // no entry; the number itself is shown.
            return value.ToString();
        }

        public void GetData(string typedescriptor)
        {
            var param = new BackgroundThreadRequestParam();
            // "customenum/X" becomes id "X" and is fetched remotely with ForceRemote; any other
            // descriptor keeps only the part after the last slash, e.g. "a/b/EInsemination" gives
            // "EInsemination", which is looked up locally.
            if (typedescriptor.StartsWith("customenum/"))
            {
                string token = "customenum/";
                int index = typedescriptor.IndexOf(token);

                string id = (index < 0) ? typedescriptor : typedescriptor.Substring(index + token.Length);

                param.AddCommand(Common.Data.RefreshType.ForceRemote, "GetSingleEnumsCommand", new Main.Session.GetSingleEnumsCommand(id, true));
                this.BeginInvokeOnRequestThread(this.GetCustomEnumAction, null, param);
            }
            else
            {
                int index = typedescriptor.LastIndexOf("/");
                string extra = (index < 0) ? typedescriptor : typedescriptor.Substring(index + 1);
                param.Extra = extra;
                this.BeginInvokeOnRequestThread(this.GetDataAction, null, param);
            }
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        /// <summary>
        /// Runs on the request thread: it announces loading, reads the enum locally, then posts
        /// OnData. Each handler is checked for null inside its posted lambda, so the check happens
        /// when the lambda runs on the respond thread.
        /// </summary>
        void GetDataAction(BackgroundThreadRequestParam param)
        {
            // Invoke OnDataLoad callback
            this.BeginInvokeOnRespondThread(() =>
            {
                if (this.OnDataLoading != null)
                {
                    this.OnDataLoading(this);
                }
            });

            string id = param.Extra as string;
            var eventArgs = new EnumDataEventArgs(this);
            var enumsTable = CoreManager.Instance.ServerDb.DbAccess.Find<EnumsTable>(id);
            if (enumsTable != null)
            {
                var values = CoreManager.Instance.ServerDb.DbAccess.Query<EnumValuesTable>(new EnumValuesTable().GetQueryForType(enumsTable.Id));
                // Filters the list in place before it is handed to the event args.
                RemoveUnsupportInseminationType(id, values);

                eventArgs.EnumDatas.Id = enumsTable.Id;
                eventArgs.EnumDatas.Combinable = enumsTable.Combinable;
                eventArgs.EnumDatas.Values = values;
            }

            this.BeginInvokeOnRespondThread(() =>
            {
                if (this.OnData != null)
                {
                    this.OnData(this, eventArgs);
                }
            });
        }

        /// <summary>
        /// Executes the queued commands in order and stops after the first one whose result is
        /// cancelled, skipping the rest.
        /// </summary>
        private void GetCustomEnumAction(BackgroundThreadRequestParam param)
        {
            // Invoke OnDataLoad callback
            this.BeginInvokeOnRespondThread(() =>
            {
                if (this.OnDataLoading != null)
                {
                    this.OnDataLoading(this);
                }
            });

            foreach (var command in param.Commands)
            {
                command.Value.Execute();
                if (command.Value.Result.IsCancelled)
                {
                    break;
                }
            }
            // Results are read from the first command, the one GetData added, even after a cancel;
            // if its Data is null the event args stay unfilled.
            var getSingleEnumsCmd = param.Commands.First().Value as VELSANIA.Core.Main.Session.GetSingleEnumsCommand;
            var eventArgs = new EnumDataEventArgs(this);
            if (getSingleEnumsCmd != null && getSingleEnumsCmd.Data != null)
            {
                var enumsTable = getSingleEnumsCmd.Data.EnumList.FirstOrDefault();
                if (enumsTable != null)
                {
                    eventArgs.EnumDatas.Id = enumsTable.Id;
                    eventArgs.EnumDatas.Combinable = enumsTable.Combinable;
                }
                // Values are set even when EnumList is empty, which leaves Id and Combinable at
                // their defaults; no insemination filter is applied on this path.
                eventArgs.EnumDatas.Values = getSingleEnumsCmd.Data.EnumValueList;
            }

            this.BeginInvokeOnRespondThread(() =>
            {
                if (this.OnData != null)
                {
                    this.OnData(this, eventArgs);
                }
            });
        }

        /// <summary>
        /// Maps each selected value to its position in data.Values; FindIndex yields -1 for a value
        /// with no entry, such as the -1 that an empty non-combinable selection produces.
        /// </summary>
        public List<int> ToSelectedIndexes(EnumsObject data, int combinedValue)
        {
            var idx = new List<int>();

            var values = ToSelectedValues(data, combinedValue);
            foreach (var value in values)
            {
                idx.Add(data.Values.FindIndex(i => i.Value == value));
            }

            return idx;
        }

        /**
         * EnumsObject: combinedvalue in string
         * 
         */
        public List<int> ToSelectedValues(EnumsObject data, string strCombinedValue)
        {
            int combinedValue = -1;
            if (string.IsNullOrEmpty(strCombinedValue))
            {
                // Empty input gives 0 for combinable enums, which selects only an entry whose
                // value is 0, if one exists, and -1 for the rest.
                if (data.Combinable)
                {
                    combinedValue = 0; // if combinable show defalt values
                }
                else
                {
                    combinedValue = -1; // if not combinable don't show values
                }
            }
            else
            {
                // On a parse failure TryParse sets combinedValue to 0, so non-numeric text behaves
                // like 0, not -1.
                int.TryParse(strCombinedValue, out combinedValue);
            }

            return ToSelectedValues(data, combinedValue);
        }

        public List<int> ToSelectedValues(EnumsObject data, int combinedValue)
        {
            var lst = new List<int>();

            if (data.Combinable)
            {
                // Keeps entries whose bits are a subset of combinedValue: entries 1, 2, 4 with 3
                // give [1, 2]; -1 has every bit set and selects all entries.
                lst.AddRange(data.Values.Where(i => (i.Value & combinedValue) == i.Value).Select(j => j.Value));
            }
            else
            {
                // Non-combinable values are returned as they are, even when no entry matches.
                lst.Add(combinedValue);
            }

            return lst;
        }

        /// <summary>
        /// Sums the values at the given indexes and skips out-of-range ones: entries 1, 2, 4 with
        /// indexes [0, 2] give 5. Values are added, not ORed, so a repeated index counts twice ([0,
        /// 0] gives 2).
        /// </summary>
        public int ToCombinedValues(EnumsObject data, int[] selectedIndexes)
        {
            int comVal = 0;
            if (selectedIndexes != null)
            {
                foreach (var i in selectedIndexes)
                {
                    if (i >= 0 && i < data.Values.Count)
                        comVal += data.Values.ElementAt(i).Value;
                }
            }
            return comVal;
        }

        /// <summary>
        /// Plain sum, with null giving 0; the result is a valid flag combination only when the
        /// values passed are distinct flags.
        /// </summary>
        public int ToCombinedValues(IEnumerable<int> selectedValues)
        {
            int comVal = 0;
            if (selectedValues != null)
            {
                foreach (var i in selectedValues)
                {
                    comVal += i;
                }
            }

            return comVal;
        }

        /// <summary>
        /// Reads the SOW server plugin version: 1.x or 2.3 returns true, while 2.4, 2.9 or 3.0
        /// returns false.
        /// </summary>
        private bool ShouldSupportArtificalOrNatural() {
            var version = CoreManager.Instance.VersionManager.GetServerPluginVersion (ServerPluginList.SOW);
            if ((version.Major == 2 && version.Minor >= 4) || version.Major >= 3) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mutates the caller's list in place, and acts only for the insemination id (compared
        /// case-insensitively) on newer plugins.
        /// </summary>
        private void RemoveUnsupportInseminationType(string id, List<EnumValuesTable> enumValuesTable) {
            if (string.Compare(id, GetInseminationEnumId(), true) == 0 && !ShouldSupportArtificalOrNatural()) {
                enumValuesTable.RemoveAll( p => p.Value == GetArtificialOrNaturalType());
            }
        }

        private int ReplaceArtificialOrNaturalToNone(int value) {
            if( value == GetArtificialOrNaturalType() && !ShouldSupportArtificalOrNatural()) {
                return 0;
            }
            return value;
        }

        private string GetInseminationEnumId() {
            return "EInsemination";
        }

        private int GetArtificialOrNaturalType() {
            return 3;
        }
    }

    /// <summary>
    /// EnumDatas is created in the constructor, so handlers never receive a null EnumDatas, and
    /// only this assembly can replace it.
    /// </summary>
    public class EnumDataEventArgs: BaseEventArgs
    {
        public EnumsObject EnumDatas { get; internal set; }

        public EnumDataEventArgs(object userState) : base(userState)
        {
            EnumDatas = new EnumsObject();
        }
    }
}
