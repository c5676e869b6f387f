/*
 * Maps each setting's millisecond values to display strings, and maps picker positions to and from
 * those values, for four settings: refresh rate, ping rate, response timeout and auto-logout.
 * Initialize must run before any getter, because it builds the four dictionaries and every getter
 * reads one of them. A position is the index of a key in the dictionary's Keys sequence, and the
 * Values array returned by the DisplayTexts getters is enumerated in the same order. For each
 * setting, the position and value getters fall back to that setting's default, while the text
 * getters have no fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Main.Settings
{
    public static class UISettingsHelper
    {
        private static Context sContext;
        private static Dictionary<int, string> sRefreshRates;
        private static Dictionary<int, string> sPingRates;
        private static Dictionary<int, string> sResponseTimeouts;
        private static Dictionary<int, string> sAutoLogoutRates;


        /// <summary>
        /// Each default is also a key in its own table, so the fallback in every Position getter
        /// always finds an index of at least zero. Some defaults are reused as keys in other
        /// tables; for example, 60000 is the one-minute entry for ping and for response timeout.
        /// </summary>
        private const int DEFAULT_REFRESH_RATE = 60 * 1000, // miliseconds
                          DEFAULT_PING_RATE = 10 * 1000, // miliseconds
                          DEFAULT_RESPONSE_TIMEOUT = 120 * 1000, // miliseconds
                          DEFAULT_AUTOLOGOUT_RATE = -1; // miliseconds. -1 means never autologout


        public static void Initialize(Context context)
        {
            sContext = context;

            InitializeRefreshRates();
            InitializePingRates();
            InitializeResponseTimeouts();
            InitializeAutoLogoutRates();
        }


        private static void InitializeRefreshRates()
        {
            sRefreshRates = new Dictionary<int, string>();

            // The order of these Add calls sets the order in the list shown to the user and the
            // meaning of each position. Adding the same key twice would throw ArgumentException.
            sRefreshRates.Add(DEFAULT_REFRESH_RATE, Strings.Setting_RefreshRate_1min);
            // Key 120000, taken from the response-timeout default, is the two-minute refresh
            // entry.
            sRefreshRates.Add(DEFAULT_RESPONSE_TIMEOUT, Strings.Setting_RefreshRate_2min);
            sRefreshRates.Add(3 * 60 * 1000, Strings.Setting_RefreshRate_3min);
            sRefreshRates.Add(5 * 60 * 1000, Strings.Setting_RefreshRate_5min);
            sRefreshRates.Add(10 * 60 * 1000, Strings.Setting_RefreshRate_10min);
            // A refresh value of zero stands for manual refresh and is listed last.
            sRefreshRates.Add(0, Strings.Setting_RefreshRate_manual);
        }


        public static string GetRefreshRateText(int miliseconds)
        {
            // There is no fallback here: a value that is not a key throws KeyNotFoundException.
            return sRefreshRates[miliseconds];
        }


        public static int GetRefreshRatePosition(int miliseconds)
        {
            // An unknown stored value shows as the default instead of failing. For example, 45000
            // is not a key, so it becomes 60000, which is at index 0.
            if (!sRefreshRates.ContainsKey(miliseconds))
            { miliseconds = DEFAULT_REFRESH_RATE; }

            return sRefreshRates.Keys.ToList().IndexOf(miliseconds);
        }


        public static string[] GetRefreshRateDisplayTexts()
        {
            return sRefreshRates.Values.ToArray();
        }


        public static int GetRefreshRateValue(int position)
        {
            // Only positions past the end fall back to the default; for example, position 6 of 6
            // entries returns 60000. A negative position passes this check, and ElementAt then
            // throws ArgumentOutOfRangeException.
            if (sRefreshRates.Keys.Count > position)
            {
                return sRefreshRates.Keys.ToList().ElementAt(position);
            }
            else
            {
                return DEFAULT_REFRESH_RATE;
            }
        }


        /// <summary>
        /// Ping choices run from 5 to 120 seconds, and the 10-second default is at position 1.
        /// </summary>
        private static void InitializePingRates()
        {
            sPingRates = new Dictionary<int, string>();

            sPingRates.Add(5 * 1000, Strings.Setting_PingRate_5secs);
            sPingRates.Add(DEFAULT_PING_RATE, Strings.Setting_PingRate_10secs);
            sPingRates.Add(15 * 1000, Strings.Setting_PingRate_15secs);
            sPingRates.Add(30 * 1000, Strings.Setting_PingRate_30secs);
            sPingRates.Add(DEFAULT_REFRESH_RATE, Strings.Setting_PingRate_60secs);
            sPingRates.Add(DEFAULT_RESPONSE_TIMEOUT, Strings.Setting_PingRate_120secs);
        }


        public static string GetPingRateText(int miliseconds)
        {
            // This throws KeyNotFoundException for a value that is not listed.
            return sPingRates[miliseconds];
        }


        public static int GetPingRatePosition(int miliseconds)
        {
            // An unlisted ping value falls back to 10000, which is at index 1.
            if (!sPingRates.ContainsKey(miliseconds))
            { miliseconds = DEFAULT_PING_RATE; }

            return sPingRates.Keys.ToList().IndexOf(miliseconds);
        }


        public static string[] GetPingRateDisplayTexts()
        {
            return sPingRates.Values.ToArray();
        }

        public static int GetPingRateValue(int position)
        {
            // Same bounds rule as GetRefreshRateValue: only an index past the end falls back, to
            // 10000.
            if (sPingRates.Keys.Count > position)
            {
                return sPingRates.Keys.ToList().ElementAt(position);
            }
            else
            {
                return DEFAULT_PING_RATE;
            }
        }


        /// <summary>
        /// Timeout choices run from 20 to 120 seconds, with the 120-second default last, at
        /// position 5.
        /// </summary>
        private static void InitializeResponseTimeouts()
        {
            sResponseTimeouts = new Dictionary<int, string>();

            sResponseTimeouts.Add(20 * 1000, Strings.Setting_ResponseTimeout_20secs);
            sResponseTimeouts.Add(30 * 1000, Strings.Setting_ResponseTimeout_30secs);
            sResponseTimeouts.Add(40 * 1000, Strings.Setting_ResponseTimeout_40secs);
            sResponseTimeouts.Add(DEFAULT_REFRESH_RATE, Strings.Setting_ResponseTimeout_60secs);
            sResponseTimeouts.Add(90 * 1000, Strings.Setting_ResponseTimeout_90secs);
            sResponseTimeouts.Add(DEFAULT_RESPONSE_TIMEOUT, Strings.Setting_ResponseTimeout_120secs);
        }


        public static string GetResponseTimeoutText(int miliseconds)
        {
            return sResponseTimeouts[miliseconds];
        }


        public static int GetResponseTimeoutPosition(int miliseconds)
        {
            // An unlisted timeout falls back to 120000, so the last entry is selected.
            if (!sResponseTimeouts.ContainsKey(miliseconds))
            { miliseconds = DEFAULT_RESPONSE_TIMEOUT; }

            return sResponseTimeouts.Keys.ToList().IndexOf(miliseconds);
        }


        public static string[] GetResponseTimeoutDisplayTexts()
        {
            return sResponseTimeouts.Values.ToArray();
        }


        public static int GetResponseTimeoutValue(int position)
        {
            // Positions past the end return 120000.
            if (sResponseTimeouts.Keys.Count > position)
            {
                return sResponseTimeouts.Keys.ToList().ElementAt(position);
            }
            else
            {
                return DEFAULT_RESPONSE_TIMEOUT;
            }
        }

        private static void InitializeAutoLogoutRates()
        {
            // The value -1 is listed last and stands for never logging out automatically, so a
            // negative value is a sentinel rather than a duration.
            sAutoLogoutRates = new Dictionary<int, string>();

            sAutoLogoutRates.Add(10 * 60 * 1000, Strings.Setting_AutoLogoutRate_10min);
            sAutoLogoutRates.Add(20 * 60 * 1000, Strings.Setting_AutoLogoutRate_20min);
            sAutoLogoutRates.Add(30 * 60 * 1000, Strings.Setting_AutoLogoutRate_30min);
            sAutoLogoutRates.Add(40 * 60 * 1000, Strings.Setting_AutoLogoutRate_40min);
            sAutoLogoutRates.Add(60 * 60 * 1000, Strings.Setting_AutoLogoutRate_60min);
            sAutoLogoutRates.Add(DEFAULT_AUTOLOGOUT_RATE, Strings.Setting_AutoLogoutRate_Never);
        }


        public static string GetAutoLogoutRateText(int miliseconds)
        {
            // This throws KeyNotFoundException for a value that is not listed.
            return sAutoLogoutRates[miliseconds];
        }


        public static int GetAutoLogoutRatePosition(int miliseconds)
        {
            // An unlisted value falls back to -1, which is index 5, the Never entry.
            if (!sAutoLogoutRates.ContainsKey(miliseconds))
            { miliseconds = DEFAULT_AUTOLOGOUT_RATE; }

            return sAutoLogoutRates.Keys.ToList().IndexOf(miliseconds);
        }


        public static string[] GetAutoLogoutRateDisplayTexts()
        {
            return sAutoLogoutRates.Values.ToArray();
        }


        public static int GetAutoLogoutRateValue(int position)
        {
            // Positions past the end return -1, which means never logging out automatically.
            if (sAutoLogoutRates.Keys.Count > position)
            {
                return sAutoLogoutRates.Keys.ToList().ElementAt(position);
            }
            else
            {
                return DEFAULT_AUTOLOGOUT_RATE;
            }
        }
    }
}
