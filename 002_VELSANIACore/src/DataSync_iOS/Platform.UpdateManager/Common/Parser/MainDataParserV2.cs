/*
 * Implements the version 2 parsers, which read JSON bodies whose records mostly sit in an "items"
 * array ("objects" for equipment). Each record's lower-case keys map onto a model row, and missing
 * values default to empty strings, zero or false. Locations take two passes: a flat read of every
 * record, then ProcessLocations, which walks each record's parent chain through that flat list to
 * fill the farm, house, section and full-name fields. ParseError accepts two error formats, and
 * ParseCurrentUserProfile and ParseToUserProfile read and write the same four profile keys.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Main.Session.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Error;

namespace VELSANIA.Core.Main.Session.Parser
{
    public class MainDataParserV2 : MainDataParser
    {
        public MainDataParserV2()
        {
            
        }

        public override List<LocationsCacheTable> ParseLocations (WaHttpResponse response)
        {
            var result = new List<LocationsCacheTable> ();
            var token = response.ParseAsJsToken ();
            var items = token.SelectToken ("items") as JArray;
            // Collecting every record first lets the second loop find any ancestor, wherever it
            // sits in the array.
            var tmpList = new List<LocationsCacheTable> ();
            foreach(var item in items)
            {                
                var table = new LocationsCacheTable();
                table.Guid = item.GetTokenString("id", "");
                table.Origin = item.GetTokenString("origin", "");
                table.DisplayName = item.GetTokenString("name", "");
                table.Type = item.GetTokenString("type", "");
                // Farms are roots and get no parent. Only Pen records read a maximum animal count,
                // which may stay null.
                if (table.Type != "Farm") {
                    table.Parent = item.GetTokenString("parent", "");
                    if(table.Type == "Pen")
                    {
                        table.MaxAnimalsCount = item.GetNullableTokenInt("maxanimalscount");
                    }
                }

                var productions = item.SelectToken ("production") as JArray;
                if (productions != null) {
                    foreach (var production in productions) {
                        var productionType = production.GetTokenString ("productiontype", "");
                        // Production entries with an empty or missing type are skipped; each kept
                        // entry is keyed back to this location's Guid.
                        if (!string.IsNullOrEmpty (productionType)) {
                            var type = new LocationProductionTypeTable ();
                            type.LocationId = table.Guid;
                            type.ProductionType = productionType;
                            table.ProductionTypes.Add (type);
                        }
                    }
                }

                tmpList.Add (table);
            }
            foreach (var item in tmpList) {
                // Locations whose parent chain never reaches a Farm come back null and are left
                // out of the result.
                var processList = ProcessLocations (tmpList, item);
                if (processList != null) {
                    result.Add (processList);
                }
            }
            return result;
        }

        /// <summary>
        /// Fills the hierarchy fields of one location in place and returns it, or returns null when
        /// the chain of parents breaks before reaching a Farm. Example: Pen P under Section S under
        /// House H under Farm F gives FullName "F - H - S - P", FarmName F, HouseId H and SectionId
        /// S.
        /// </summary>
        private LocationsCacheTable ProcessLocations(List<LocationsCacheTable> list, LocationsCacheTable location)
        {
            // Hierarchy fields are cleared first, so only values found on this location or its
            // ancestors remain.
            location.HouseId = string.Empty;
            location.HouseName = string.Empty;
            location.SectionId = string.Empty;
            location.SectionName = string.Empty;

            // A Farm is its own farm name and full name, and its Parent is set to empty.
            if (location.Type == "Farm") {
                location.FarmName = location.DisplayName;
                location.FullName = location.DisplayName;
                location.Parent = string.Empty;
                return location;
            }

            var fullName = location.DisplayName;
            var breakLoop = false;
            string parentID = location.Parent;

            // A House or Section records itself, so the walk up only needs to add the levels above
            // it.
            if (location.Type == "House") {
                location.HouseId = location.Guid;
                location.HouseName = location.DisplayName;
            } else if (location.Type == "Section") {
                location.SectionId = location.Guid;
                location.SectionName = location.DisplayName;
            }

            while (!breakLoop) {
                // Each step prefixes the ancestor's name and climbs to its Parent. Ancestors are
                // matched by Guid, and the first match wins if Guids repeat.
                var switchLocation = list.FirstOrDefault(o => o.Guid == parentID);
                if (switchLocation != null) {
                    fullName = switchLocation.DisplayName + " - " + fullName;
                    if (switchLocation.Type == "Farm") {
                        breakLoop = true;
                        location.FarmName = switchLocation.DisplayName;
                        location.FullName = fullName;
                        return location;
                    } else {
                        if (switchLocation.Type == "House") {
                            location.HouseId = switchLocation.Guid;
                            location.HouseName = switchLocation.DisplayName;
                        } else if (switchLocation.Type == "Section") {
                            location.SectionId = switchLocation.Guid;
                            location.SectionName = switchLocation.DisplayName;
                        }
                        parentID = switchLocation.Parent;
                    }
                } else {
                    // No record has this parent id, so the location is orphaned and the method
                    // falls through to return null.
                    breakLoop = true;
                }
            }
            return null;
        }

        /// <summary>
        /// Each item becomes one plugin row. Text fields such as resources and features keep the
        /// raw strings found, or are empty when absent.
        /// </summary>
        public override List<ServerSupportedPluginsTable> ParseServerSupportedPlugins (WaHttpResponse response)
        {
            var result = new List<ServerSupportedPluginsTable> ();
            var token = response.ParseAsJsToken ();
            var items = token.SelectToken ("items") as JArray;
            foreach (var item in items) {
                ServerSupportedPluginsTable table = new ServerSupportedPluginsTable ();
                table.Id = item.GetTokenString ("id", "");
                table.Owner = item.GetTokenString ("owner", "");
                table.Name = item.GetTokenString ("name", "");
                table.Version = item.GetTokenString ("version", "");
                table.Description = item.GetTokenString ("description", "");
                table.Resources = item.GetTokenString ("resources", "");
                table.Features = item.GetTokenString ("features", "");
                result.Add (table);
            }
            return result;
        }

        public override List<UnitsTable> ParseUnits (WaHttpResponse response)
        {
            var result = new List<UnitsTable> ();
            var token = response.ParseAsJsToken ();
            var items = token.SelectToken ("items") as JArray;
            foreach (var item in items) {
                UnitsTable table = new UnitsTable ();
                table.Id = item.GetTokenString ("id", "");
                table.Category = item.GetTokenString ("category", "");
                table.Name = item.GetTokenString ("name", "");
                table.System = item.GetTokenString ("system", "");
                table.Direction = item.GetTokenString ("direction", "");
                table.Symbol = item.GetTokenString ("symbol", "");
                // The conversion factor defaults to 0 when the field is missing.
                table.FactorToBase = item.GetTokenDecimal ("factortobase", 0m);
                result.Add (table);
            }
            return result;
        }

        public override List<LocationsEquipmentTable> ParseLocationsEquipment (WaHttpResponse response)
        {
            var result = new List<LocationsEquipmentTable> ();
            var token = response.ParseAsJsToken ();
            // Equipment records are read from "objects", not "items"; a missing usebfnequipment
            // flag means false.
            var items = token.SelectToken ("objects") as JArray;
            foreach (var item in items) {
                LocationsEquipmentTable table = new LocationsEquipmentTable ();
                table.Id = item.GetTokenString ("id", "");
                table.Origin = item.GetTokenString ("origin", "");
                table.Name = item.GetTokenString ("name", "");
                table.Type = item.GetTokenString ("type", "");
                table.UseBfnEquipment = item.GetTokenBool ("usebfnequipment", false);
                result.Add (table);
            }
            return result;
        }

        /// <summary>
        /// Reads either a structured "error" object or a "ResponseStatus" block. When neither
        /// exists, the returned ErrorData keeps its default values.
        /// </summary>
        public override ErrorData ParseError (WaHttpResponse response)
        {
            var data = new ErrorData ();

            var token = response.ParseAsJsToken ();
            var errorToken = token.SelectToken ("error");
            if (errorToken != null) {
                data.Code = errorToken.GetTokenInt ("code", 0);
                data.Message = errorToken.GetTokenString ("message", "");

                var typeValue = errorToken.GetTokenString ("type", "");
                // Only the exact text "Warning" yields a warning; any other or missing type is
                // treated as an error. The same rule applies to each extra entry.
                if (typeValue == "Warning") {
                    data.Type = ErrorType.Warning;
                } else {
                    data.Type = ErrorType.Error;
                }
                var extras = errorToken.SelectToken ("extra") as JArray;
                if (extras != null) {
                    foreach (var extra in extras) {
                        var extraData = new ErrorExtraData ();
                        extraData.Code = extra.GetTokenInt ("code", 0);
                        extraData.Message = extra.GetTokenString ("message", "");
                        extraData.Origin = extra.GetTokenString ("origin", "");
                        extraData.ObjectId = extra.GetTokenString ("objectid", "");
                        extraData.KeyInfo = extra.GetTokenString ("keyinfo", "");

                        var typeExtra = extra.GetTokenString ("type", "");
                        if (typeExtra == "Warning") {
                            extraData.Type = ErrorType.Warning;
                        } else {
                            extraData.Type = ErrorType.Error;
                        }

                        data.Extra.Add (extraData);
                    }
                }
                data.Origin = ErrorOrigin.Server;
            } else {
                // This alternative format has no numeric code, so Code is set to -1 and the three
                // fields are joined into a multi-line message such as
                // "ErrorCode:X\nMessage:Y\nStackTrace:Z".
                var responseToken = token.SelectToken ("ResponseStatus");
                if (responseToken != null) {
                    var errorCode = responseToken.GetTokenString ("ErrorCode", "");
                    var message = responseToken.GetTokenString ("Message", "");
                    var stackTrace = responseToken.GetTokenString ("StackTrace", "");

                    data.Code = -1;
                    data.Message = string.Format("ErrorCode:{0}\nMessage:{1}\nStackTrace:{2}", errorCode, message, stackTrace);
                    data.Type = ErrorType.Error;
                    data.Origin = ErrorOrigin.Server;
                }
            }

            return data;
        }

        public override UserProfileData ParseCurrentUserProfile (WaHttpResponse response)
        {
            var result = new UserProfileData();
            var token = response.ParseAsJsToken();
            // A body that does not parse to a token yields a profile with every field left at its
            // default.
            if (token != null)
            {
                result.UserId = token.GetTokenString("id", "");
                result.UserName = token.GetTokenString("username", "");
                result.Culture = token.GetTokenString("culture","");
                result.UnitSystem = token.GetTokenString("unitsystem","");
            }
            return result;
        }

        /// <summary>
        /// Writes the same four keys that ParseCurrentUserProfile reads, as compact single-line
        /// JSON, so a profile read from the server can be sent back in the same shape.
        /// </summary>
        public override string ParseToUserProfile(UserProfileData data)
        {
            var jsonTable = new JObject();
            jsonTable.Add("id", new JValue(data.UserId));
            jsonTable.Add("username", new JValue(data.UserName));
            jsonTable.Add("culture", new JValue(data.Culture));
            jsonTable.Add("unitsystem", new JValue(data.UnitSystem));
            return jsonTable.ToString(Formatting.None);
        }

        public override Dictionary<string, string> ParseToServerTimeZone (WaHttpResponse response)
        {
            var result = new Dictionary<string, string>();
            var token = response.ParseAsJsToken();
            // Both keys are added only when the body parses; otherwise the dictionary is empty and
            // neither OffSet nor StandardName is present.
            if (token != null)
            {
                result.Add("OffSet",token.GetTokenString("offset",""));
                result.Add("StandardName",token.GetTokenString("standardname",""));
            }
            return result;
        }

        public override List<CulturesTable> ParseCultures(WaHttpResponse response)
        {
            var result = new List<CulturesTable> ();
            var token = response.ParseAsJsToken ();
            var items = token.SelectToken ("items") as JArray;
            foreach (var item in items) {
                var table = new CulturesTable ();
                // The culture Id comes from the lcid field, and culturename supplies the name.
                table.Id = item.GetTokenString ("lcid", "");
                table.Name = item.GetTokenString ("culturename", "");
                table.NativeName = item.GetTokenString ("nativename", "");
                result.Add (table);
            }
            return result;
        }

        /// <summary>
        /// Returns the usertype of the first item whose username matches the saved user, compared
        /// case-insensitively through ToLower. With no match, or a match that lacks usertype, the
        /// result is "Guest".
        /// </summary>
        public override string ParseUserType(WaHttpResponse response)
        {
            var result = "Guest";
            var token = response.ParseAsJsToken();
            var items = token.SelectToken("items") as JArray;
            foreach (var item in items)
            {
                var username = item.GetTokenString("username", "");
                if(username.ToLower() == CoreManager.Instance.AppSettings.SavedUser.ToLower())
                {
                    result = item.GetTokenString("usertype", "Guest");
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Produces one row for each application and location pair, copying the application's
        /// fields into every row. Example: an application with locations ["L1","L2"] gives two rows
        /// with the same Id, one with LocationId L1 and one with L2.
        /// </summary>
        public override List<ApplicationsTable> ParseApplications(WaHttpResponse response)
        {
            var result = new List<ApplicationsTable>();
            var token = response.ParseAsJsToken();
            var items = token.SelectToken("items") as JArray;
            foreach(var item in items)
            {
                var application = new ApplicationsTable();
                application.Id = item.GetTokenString("id","");
                application.Name = item.GetTokenString("name","");
                application.Type = item.GetTokenString("type","");
                application.Origin = item.GetTokenString("origin","");

                var locations = item.SelectToken("locations") as JArray;
                // An application without a locations array, like one with an empty array,
                // contributes no rows at all.
                if (locations == null)
                {
                    continue;
                }
                var locationValues = locations.Values();

                foreach(var location in locationValues)
                {
                    result.Add(new ApplicationsTable { Id = application.Id, Name = application.Name, Type = application.Type, Origin = application.Origin, LocationId = location.ToString() });
                }
            }
            return result;
        }
    }
}
