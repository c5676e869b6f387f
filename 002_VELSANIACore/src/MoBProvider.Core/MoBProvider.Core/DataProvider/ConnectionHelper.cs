using System.Net;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Core
{
	public class ConnectionHelper
	{
		public ConnectionHelper ()
		{
		}


        /// <summary>
        /// Resets the hosts. This will solve the problem where the the server switches the ip address but the dns cache is inconclusive.
        /// Every time this will test all servicepoint that has zero connections and reset the dns
        /// </summary>
        /// <remarks>
        /// Rererences:
		/// https://stackoverflow.com/a/15234591,
        /// http://stackoverflow.com/a/276419/98507,
        /// http://stackoverflow.com/a/13801584/98507
        /// </remarks>
        public static void ResetHosts()
        {
            const BindingFlags NONPUBLIC_INSTANCE = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField;
            const BindingFlags NONPUBLIC_INSTANCE_GET_SET = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetField;
            const BindingFlags NONPUBLIC_STATIC_GET = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField;
            // The table and its entries are reached only through private field names, so a missing
            // field makes GetField return null and the call throw. The table itself is locked
            // while it is scanned.
            var table = (IDictionary)typeof(ServicePointManager).GetField("servicePoints", NONPUBLIC_STATIC_GET).GetValue(null);
            lock (table)
            {
                // Only service points with zero current connections are reset, so requests in
                // flight keep their host. ToList takes a snapshot before any entry is changed.
                var activePoints = table.Cast<DictionaryEntry>().Where(de => ((ServicePoint)de.Value).CurrentConnections == 0).Select(de => de.Value).ToList();
                foreach (var entry in activePoints)
                {
                    var hostE = typeof(ServicePoint).GetField("hostE", NONPUBLIC_INSTANCE).GetValue(entry);

                    lock (hostE)
                    {
                        // Clearing the private host field is the DNS reset described in the
                        // summary. It is done while holding the point's own hostE object.
                        typeof(ServicePoint).GetField("host", NONPUBLIC_INSTANCE_GET_SET).SetValue(entry, null);
                    }
                }

            }
        }

	}
}
