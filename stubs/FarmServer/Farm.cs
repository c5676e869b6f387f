// Stand-in for the VELSANIA farm server: its farm (farm.json: a farm with three houses, key infos, registrations, alarms and controllers;
// each house's key values, history, batch and camera are made here) and the answers of its Web Access API, in the shapes the app's parsers read.
// What PUT, POST and DELETE send is kept, so a later GET shows it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace FarmServerStandIn
{
	public class Farm
	{
		const string LOCATIONS = "/wa/2/locations/";
		readonly JsonObject mData;
		readonly string mUser;
		readonly List<JsonObject> mKeyValues = new List<JsonObject>();
		readonly Dictionary<string, JsonObject> mRegistrations = new Dictionary<string, JsonObject>();
		readonly JsonArray mPushDevices = new JsonArray();
		readonly JsonObject mProfile;

		public Farm(string user)
		{
			mUser = user;
			using (var stream = typeof(Farm).Assembly.GetManifestResourceStream("farm.json"))
			{
				mData = JsonNode.Parse(new StreamReader(stream).ReadToEnd()).AsObject();
			}
			mProfile = new JsonObject { ["id"] = "1", ["username"] = user, ["culture"] = "en", ["unitsystem"] = "Metric" };

			var now = DateTimeOffset.Now;
			foreach (var alarm in Items("alarms"))
			{
				alarm["location"] = LOCATIONS + alarm["origin"];
				alarm["icon"] = "icons2/Category_" + alarm["category"];
				alarm["generationtime"] = Time(now.AddMinutes(-25 * int.Parse((string)alarm["id"])));
			}
			foreach (var house in Houses(null))
			{
				foreach (var keyInfo in Items("keyinfos"))
				{
					mKeyValues.Add(NewKeyValue((string)house.Location["id"], house.Index, keyInfo));
				}
			}
		}

		IEnumerable<(JsonObject Location, int Index)> Houses(string filter)
		{
			return Items("locations").Where(l => (string)l["type"] == "House").Select((l, i) => (l, i)).Where(h => In(filter, (string)h.l["id"]));
		}

		IEnumerable<JsonObject> Items(string name)
		{
			return mData[name].AsArray().Select(i => i.AsObject());
		}

		static string Time(DateTimeOffset time)
		{
			return time.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
		}

		static string Last(string path)
		{
			return path.Substring(path.LastIndexOf('/') + 1);
		}

		/// <summary>
		/// True when a filter of the query ("a,b", values may be "/wa/2/..." paths) is absent or names the value.
		/// </summary>
		static bool In(string filter, string value)
		{
			return string.IsNullOrEmpty(filter) || filter.Split(',').Any(f => Last(f) == value);
		}

		static JsonObject List(IEnumerable<JsonNode> items)
		{
			return new JsonObject { ["items"] = new JsonArray(items.Select(i => i.DeepClone()).ToArray()) };
		}

		public static Reply Error(int status, string message)
		{
			return new Reply(status, new JsonObject { ["error"] = new JsonObject { ["code"] = status, ["message"] = message, ["type"] = "Error" } });
		}

		JsonObject NewKeyValue(string location, int houseIndex, JsonObject keyInfo)
		{
			var kv = keyInfo["kv"];
			string id = location + "." + keyInfo["name"];
			var actual = new JsonObject();
			if (kv["enum"] != null)
			{
				actual["typedescriptor"] = "/wa/2/enumerations/" + kv["enum"];
				SetActual(actual, kv["value"].DeepClone(), null);
			}
			else
			{
				actual["precision"] = (int)kv["precision"];
				if (kv["unit"] != null)
				{
					actual["unit"] = "/wa/2/units/" + kv["unit"];
				}
				SetActual(actual, Math.Round((double)kv["value"] + houseIndex * ((double?)kv["step"] ?? 0), (int)kv["precision"]), null);
			}
			var keyValue = new JsonObject
			{
				["id"] = id, ["origin"] = location, ["relatedto"] = LOCATIONS + location, ["keyinfo"] = keyInfo["id"].DeepClone(),
				["description"] = keyInfo["display"]["description"].DeepClone(), ["timestamp"] = Time(DateTimeOffset.Now), ["actual"] = actual
			};
			if (kv["min"] != null)
			{
				keyValue["min"] = kv["min"].DeepClone();
				keyValue["max"] = kv["max"].DeepClone();
			}
			if (kv["registrations"] != null)
			{
				keyValue["registrations"] = "/wa/2/keyvalues/locations/" + id + "/registrations";
			}
			return keyValue;
		}

		/// <summary>
		/// Sets the value of a key value and what it shows: the given display, else the enum's name or the number at its precision.
		/// </summary>
		void SetActual(JsonObject actual, JsonNode value, string display)
		{
			actual["value"] = value;
			if (display == null && actual["typedescriptor"] != null)
			{
				var values = Items("enumerations").First(e => (string)e["id"] == Last((string)actual["typedescriptor"]))["values"].AsArray();
				display = (string)values.FirstOrDefault(v => (int)v["value"] == (int)value)?["displayname"];
			}
			actual["display"] = display ?? ((double)value).ToString("F" + (int)actual["precision"], CultureInfo.InvariantCulture);
		}

		JsonObject KeyValue(string id)
		{
			return mKeyValues.FirstOrDefault(k => (string)k["id"] == id);
		}

		JsonObject Registrations(string id)
		{
			JsonObject document;
			if (!mRegistrations.TryGetValue(id, out document))
			{
				var now = DateTimeOffset.Now;
				document = mData["registrations"].DeepClone().AsObject();
				document["starttime"] = Time(now.Date.AddDays(-21));
				document["registrations"] = new JsonArray(
					new JsonObject { ["action"] = "Dead", ["value"] = 4, ["time"] = Time(now.AddHours(-2)), ["candelete"] = true },
					new JsonObject { ["action"] = "Culled", ["value"] = 1, ["time"] = Time(now.AddHours(-26)), ["candelete"] = true });
				mRegistrations[id] = document;
			}
			return document;
		}

		/// <summary>
		/// Samples of a key value from start to end, ending near its present value.
		/// </summary>
		JsonObject History(JsonObject keyValue, NameValueCollection query)
		{
			DateTimeOffset start, end;
			if (!DateTimeOffset.TryParse(query["end"], CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
			{
				end = DateTimeOffset.Now;
			}
			if (!DateTimeOffset.TryParse(query["start"], CultureInfo.InvariantCulture, DateTimeStyles.None, out start) || start >= end)
			{
				start = end.AddDays(-1);
			}
			int count = Math.Clamp(int.TryParse(query["max"], out count) ? count : 100, 2, 500);
			var actual = keyValue["actual"];
			int precision = (int?)actual["precision"] ?? 0;
			var values = new JsonArray();
			var timestamps = new JsonArray();
			for (int i = 0; i < count; i++)
			{
				var time = start + (end - start) * i / (count - 1);
				values.Add(Math.Round((double)actual["value"] * (1 + 0.03 * Math.Sin(time.ToUnixTimeSeconds() * 2 * Math.PI / 86400)), precision));
				timestamps.Add(Time(time));
			}
			return new JsonObject
			{
				["id"] = keyValue["id"].DeepClone(), ["relatedto"] = keyValue["relatedto"].DeepClone(), ["keyinfo"] = keyValue["keyinfo"].DeepClone(),
				["unit"] = actual["unit"]?.DeepClone(), ["precision"] = precision, ["values"] = values, ["timestamps"] = timestamps
			};
		}

		JsonObject Acknowledge(JsonObject alarm)
		{
			alarm["isacknowledged"] = true;
			alarm["acknowledgedby"] = mUser;
			return alarm;
		}

		/// <summary>
		/// The answer to one request; path is what follows "/wa/" and the API version.
		/// </summary>
		public Reply Answer(string method, string path, NameValueCollection query, string body, string host)
		{
			var data = string.IsNullOrEmpty(body) ? null : JsonNode.Parse(body);
			string id;
			lock (this)
			{
				switch (method + " " + path)
				{
					case "GET info": return new Reply(200, mData["info"].DeepClone());
					case "GET info/type": return new Reply(200, "WebAccess");
					case "GET info/time": return new Reply(200, DateTimeOffset.UtcNow.Ticks);
					case "GET info/timezone":
						return new Reply(200, new JsonObject { ["offset"] = TimeZoneInfo.Local.BaseUtcOffset.ToString(), ["standardname"] = TimeZoneInfo.Local.StandardName });
					case "GET plugins":
					case "GET locations":
					case "GET units":
					case "GET enumerations":
					case "GET cultures":
					case "GET applications":
						return new Reply(200, List(mData[path].AsArray()));
					case "GET masterdata/users":
						return new Reply(200, List(new[] { new JsonObject { ["username"] = mUser, ["usertype"] = "Admin" } }));
					case "GET userprofiles/me": return new Reply(200, mProfile.DeepClone());
					case "PUT userprofiles/me":
						foreach (var field in data.AsObject())
						{
							mProfile[field.Key] = field.Value?.DeepClone();
						}
						return new Reply(200, mProfile.DeepClone());
					case "GET security": return new Reply(200, "FullAccess");
					case "GET push":
					case "GET push/layer":
						return new Reply(200, new JsonObject { ["ids"] = mPushDevices.DeepClone() });
					case "POST push":
					case "POST push/layer":
						var device = data.DeepClone().AsObject();
						device["tagid"] = "tag-" + device["id"];
						mPushDevices.Remove(mPushDevices.FirstOrDefault(d => (string)d["id"] == (string)device["id"]));
						mPushDevices.Add(device);
						return new Reply(201, device.DeepClone());
					case "GET alarms":
						return new Reply(200, List(Items("alarms").Where(a =>
							(query["IsActive"] != "true" || !((bool)a["isceased"] && (bool)a["isacknowledged"]))
							&& (query["IgnoreWarning"] != "true" || (string)a["type"] != "Warning")
							&& In(query["location"], (string)a["origin"]))));
					case "POST alarms/IsAcknowledged":
						var ids = (data as JsonArray ?? data["items"] ?? data["ids"]).AsArray().Select(i => i is JsonValue ? (string)i : (string)i["id"]);
						return new Reply(200, List(Items("alarms").Where(a => ids.Contains((string)a["id"])).Select(Acknowledge)));
					case "GET keyinfos/locations":
						return new Reply(200, List(Items("keyinfos").Where(k => In(query["category"], (string)k["category"]) && In(query["name"], (string)k["name"]))
							.Select(k => { var info = k.DeepClone().AsObject(); info.Remove("kv"); return info; })));
					case "GET keyvalues/locations":
						return new Reply(200, List(mKeyValues.Where(k => In(query["category"], ((string)k["keyinfo"]).Split('/')[0])
							&& In(query["name"], Last((string)k["keyinfo"])) && In(query["location"], (string)k["origin"]))));
					case "GET batches":
						return new Reply(200, List(Houses(query["location"]).Select(h =>
						{
							var arrival = Time(DateTimeOffset.Now.Date.AddDays(-21 - h.Index));
							return new JsonObject
							{
								["id"] = "batch-" + h.Location["id"], ["name"] = "Batch " + (41 + h.Index), ["location"] = LOCATIONS + h.Location["id"],
								["generationtime"] = arrival, ["starttime"] = arrival, ["state"] = "BatchAnimalsArrived", ["dayno"] = 21 + h.Index, ["animalarrival"] = arrival
							};
						})));
					case "GET cameras":
						return new Reply(200, List(Houses(query["location"]).Select(h => new JsonObject
						{
							["id"] = "camera-" + h.Location["id"], ["origin"] = "", ["name"] = h.Location["name"] + " camera", ["location"] = h.Location["id"].DeepClone(),
							["description"] = "Camera over the feeders", ["islocal"] = false, ["uri"] = "http://" + host + "/wa/2/cameras/camera-" + h.Location["id"] + "/image"
						})));
					case "GET controllers":
						return new Reply(200, List(mData["controllers"].AsArray()));
				}

				if (Match(path, "enumerations/*", out id))
				{
					var single = Items("enumerations").FirstOrDefault(e => (string)e["id"] == id);
					return single == null ? Error(404, "No enumeration " + id) : new Reply(200, single.DeepClone());
				}
				if (method == "DELETE" && (Match(path, "push/*", out id) || Match(path, "push/layer/*", out id)))
				{
					mPushDevices.Remove(mPushDevices.FirstOrDefault(d => (string)d["id"] == id));
					return new Reply(200, null);
				}
				if (method == "PUT" && Match(path, "alarms/*/IsAcknowledged", out id))
				{
					var alarm = Items("alarms").FirstOrDefault(a => (string)a["id"] == id);
					return alarm == null ? Error(404, "No alarm " + id) : new Reply(200, Acknowledge(alarm).DeepClone());
				}
				if (method == "GET" && (Match(path, "cameras/*/image", out id) || Match(path, "controllers/*/serviceaccess/image", out id)))
				{
					return new Reply(200, null, Convert.FromBase64String((string)mData["screen"]));
				}
				if (Match(path, "controllers/*/serviceaccess/activate", out id) || Match(path, "controllers/*/serviceaccess/touch", out id))
				{
					var controller = mData["controllers"].AsArray().FirstOrDefault(c => (string)c["id"] == id);
					if (controller == null)
					{
						return Error(404, "No controller " + id);
					}
					controller["serviceaccess"][Last(path) == "activate" ? "activated" : "lasttouch"] = Last(path) == "activate" ? data["activate"].DeepClone() : data.DeepClone();
					return new Reply(200, data.DeepClone());
				}
				if (Match(path, "keyvalues/locations/*/" + Last(path), out id) && KeyValue(id) != null)
				{
					var keyValue = KeyValue(id);
					switch (method + " " + Last(path))
					{
						case "PUT actual":
							SetActual(keyValue["actual"].AsObject(), data["value"].DeepClone(), (string)data["display"]);
							keyValue["timestamp"] = Time(DateTimeOffset.Now);
							return new Reply(200, keyValue["actual"].DeepClone());
						case "GET history":
							return new Reply(200, History(keyValue, query));
						case "GET registrations":
							return new Reply(200, Registrations(id).DeepClone());
						case "POST registrations":
							Registrations(id)["registrations"].AsArray().Add(data.DeepClone());
							return new Reply(201, data.DeepClone());
						case "DELETE registrations":
							var list = Registrations(id)["registrations"].AsArray();
							list.Remove(list.FirstOrDefault(r => (string)r["action"] == (string)data["action"] && SameTime((string)r["time"], (string)data["time"])));
							return new Reply(200, data.DeepClone());
					}
				}
			}
			return Error(404, "Not found: " + method + " " + path);
		}

		/// <summary>
		/// Same wall-clock time: the app sends the server's local time back without its offset.
		/// </summary>
		static bool SameTime(string a, string b)
		{
			return a.Substring(0, Math.Min(19, a.Length)) == b.Substring(0, Math.Min(19, b.Length));
		}

		static bool Match(string path, string pattern, out string id)
		{
			var parts = path.Split('/');
			var patternParts = pattern.Split('/');
			id = null;
			if (parts.Length != patternParts.Length)
			{
				return false;
			}
			for (int i = 0; i < parts.Length; i++)
			{
				if (patternParts[i] == "*")
				{
					id = parts[i];
				}
				else if (patternParts[i] != parts[i])
				{
					return false;
				}
			}
			return true;
		}
	}
}
