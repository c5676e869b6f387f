/*
 * Turns the stored security access right into permission checks and queues the command that
 * refreshes it during data initialization.
 */
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Main.Security.Model;
using VELSANIA.Core.Plugins;
using Common.Data;

namespace VELSANIA.Core.Main.Security.Controller
{
    public static class SecurityAccessController
    {
        public static void AddCommand(ResourcesData.Controller.BackgroundThreadRequestParam param)
        {
            // The refresh is queued only on a real, non-mock machine whose server supports the
            // SECURITY plugin.
            if (CoreManager.Instance.Machine.IsMock == false && CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.SECURITY))
            {
                param.AddCommand(RefreshType.InitData, "GetSecurityAccessCommand", new GetSecurityAccessCommand());
            }
        }

        public static AccessRight GetAccessRight(string accessRight)
        {
            if (string.IsNullOrEmpty(accessRight))
            {
                return AccessRight.NoAccess;
            }

            AccessRight ar;

            // This TryParse overload is case-sensitive; text that fails to parse leaves ar at the
            // enum's default value rather than throwing.
            System.Enum.TryParse(accessRight, out ar);

            return ar;
        }

        public static bool IsGuestUser()
        {
            string type = CoreManager.Instance.ServerSettings.UserType;
            // An exact, case-sensitive comparison with "Guest".
            return type == "Guest";
        }

        /// <summary>
        /// return Full Access If mock is true, or Security Access Right is Full Access
        /// </summary>
        public static bool HasWriteAccess()
        {
            // Only the first SecurityTable row is read. With no row, the empty string gives false
            // unless an earlier rule in the overload grants access.
            IEnumerable<SecurityTable> allItems = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<SecurityTable>();
            SecurityTable st = allItems.FirstOrDefault();
            string securityAccessRight = st == null ? string.Empty : st.AccessRight;

            return HasWriteAccess(securityAccessRight);
        }

        /// <summary>
        /// return Full Access If mock is true, or Security Access Right is Full Access
        /// </summary>
        public static bool HasWriteAccess(string accessRight)
        {
            // The order matters. A mock machine, or CoreManager.Instance.IsBDPigApp() with
            // BDSECURITY failing the "2.3" minimum check, gets write access before the stored
            // right is looked at, even with no right stored. Otherwise only a value that parses to
            // FullAccess returns true.
            if (CoreManager.Instance.Machine.IsMock)
            {
                return true;
            }

            if (CoreManager.Instance.IsBDPigApp() && !CoreManager.Instance.VersionManager.IsSupportedMinServerPluginVersion(ServerPluginList.BDSECURITY, "2.3"))
            {
                return true;
            }

            if (string.IsNullOrEmpty(accessRight))
            {
                return false;
            }

            AccessRight ar;
            System.Enum.TryParse(accessRight, out ar);
            if (ar == AccessRight.FullAccess)
            {
                return true;
            }

            return false;
        }
    }
}
