/*
 * Finds plugin types by reflection and creates those whose rights validators pass. Callers and the
 * wizard flow see only the plugins whose SupportedState is Supported. The constructor stores the
 * rights arrays, then Initialize scans every loaded assembly, calls Create for each matching type,
 * and finally notifies each supported plugin through OnCreated. Sort reorders the stored
 * dictionary with PluginOrderComparer, and the wizard code then addresses plugins by their
 * position in the supported set. InvokeWizards starts the first UI plugin that has a wizard, and
 * each wizard's Previous, Next and Cancel callbacks call InvokeWizard again until WizardCompleted
 * is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using Common.Util;
using Common.Plugins;

namespace Common.Plugins
{
    public class PluginsHost : IDisposable
    {
        #region Embedded types

        /// <summary>
        /// IPlugin's ordering provider
        /// </summary>
        private class PluginOrderComparer : IComparer<IPlugin>
        {
            /// <summary>
            /// Category names: a plugin's category index in this array is the first sort key, and a
            /// category missing from it gets index -1.
            /// </summary>
            private string[] mGroupsOrder;

            /// <summary>
            /// Plugin names: the index here decides the order among plugins whose category indexes
            /// are equal.
            /// </summary>
            private string[] mPluginsOrder;

            public PluginOrderComparer(IPluginOrder order)
            {
                mGroupsOrder = order.Categories;
                mPluginsOrder = order.Plugins;
            }

            #region IComparer<IPlugin> Members

            /// <summary>
            /// Category index decides first, and listed categories come before unlisted ones. For
            /// equal category indexes, including two unlisted categories, the plugin-name indexes
            /// decide, and an unlisted name (-1) sorts before every listed name. Example: with
            /// Categories {"A","B"}, x in "B" has index 1 and y in "C" has index -1, so the second
            /// test returns -1 and x comes first.
            /// </summary>
            public int Compare(IPlugin x, IPlugin y)
            {
                int xOrderIndex = Array.IndexOf(mGroupsOrder, x.Category);
                int yOrderIndex = Array.IndexOf(mGroupsOrder, y.Category);

                if (xOrderIndex == yOrderIndex)
                {
                    int xPluginOrder = Array.IndexOf(mPluginsOrder, x.Name);
                    int yPluginOrder = Array.IndexOf(mPluginsOrder, y.Name);

                    if (xPluginOrder < yPluginOrder)
                        return -1;
                    else if (xPluginOrder != yPluginOrder)
                        return 1;
                    else
                        return 0;
                }

                // Unlisted categories are handled before the numeric test, because -1 would
                // otherwise sort them before every listed category.
                if (xOrderIndex == -1)
                    return 1;
                else if (yOrderIndex == -1)
                    return -1;

                if (xOrderIndex < yOrderIndex)
                    return -1;
                else if (xOrderIndex != yOrderIndex)
                    return 1;
                else
                    return 0;
            }
            #endregion
        }

        /// <summary>
        /// Positions computed by GetWizardInfo. Page and wizard numbers count from 1 across all
        /// supported wizard plugins, and FromPage is -1 when there is no from-plugin.
        /// </summary>
        public struct WizardInfo
        {
            public int FromPage;
            public int FirstWizardPage;
            public int TotalPagesCount;
            public int CurrentWizard;
            public int TotalWizardsCount;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Holds every constructed plugin by its attribute name, including those whose
        /// SupportedState is not Supported. Dispose sets it to null.
        /// </summary>
        private IDictionary<string, IPlugin> mPlugins;

        /// <summary>
        /// Raised when Next is taken on the last wizard, when a wizard's exit callback runs, or at
        /// once by InvokeWizards if no supported UI plugin has a wizard.
        /// </summary>
        public event Action WizardCompleted;

        #endregion

        #region Properties

        /// <summary>
        /// Create reads this when a plugin names a license validator and passes the array to that
        /// validator.
        /// </summary>
        public string[] LicenceRights { get; set; }

        public string[] UserRights { get; set; }

        /// <summary>
        /// Get all supported plugins
        /// </summary>
        public IDictionary<string, IPlugin> Plugins
        {
            // Builds a new filtered dictionary on every read, so changes made to the returned
            // dictionary do not reach the host.
            get { return GetSupportedPlugins(); }
        }

        #endregion

        #region Construction

        /// <summary>
        /// The rights must be assigned before Initialize runs, because Create passes them to each
        /// plugin's validator methods during the scan.
        /// </summary>
        public PluginsHost(string pluginsNamespace, object userParam, bool toInitialize = true, string[] userRights = null, string[] licenseRights = null)
        {
            LicenceRights = licenseRights;
            UserRights = userRights;
            mPlugins = new Dictionary<string, IPlugin>();
            Initialize(pluginsNamespace, userParam, toInitialize);
        }

        #endregion

        #region Public methods

        public void Dispose()
        {
            // Only supported plugins receive OnDestroyed. Afterwards mPlugins is null, so
            // HasPlugin and IsSupportedPlugin return false.
            foreach (var p in Plugins)
                p.Value.OnDestroyed(this);

            if (mPlugins != null)
	        {
                mPlugins.Clear();
                mPlugins = null;
	        }
        }

        /// <summary>
        /// Adds one plugin after construction. Unlike the assembly scan, a supported plugin is
        /// notified here at once, with OnCreated and toInitialize false.
        /// </summary>
        public void Create(Type classtype, object userParam)
        {
            Create(classtype, userParam, true);
        }

        /// <summary>
        /// Works on any stored plugin, whatever its state. The entry is removed before OnDestroyed
        /// runs, and an unknown name is ignored.
        /// </summary>
        public void Destroy(string name)
        {
            if (mPlugins.ContainsKey(name))
            {
                IPlugin p = mPlugins[name];
                mPlugins.Remove(name);
                p.OnDestroyed(this);
            }
        }

        /// <summary>
        /// Calls OnReset even when the plugin's state is not Supported. An unknown name is ignored.
        /// </summary>
        public void Reset(string name)
        {
            if (mPlugins.ContainsKey(name))
            {
                IPlugin p = mPlugins[name];
                p.OnReset(this);
            }
        }

        /// <summary>
        /// Returns the first supported IUIPlugin in enumeration order, which Sort controls, or null
        /// when there is none.
        /// </summary>
        public IUIPlugin GetFirstUIPlugin()
        {
            foreach (var p in Plugins)
            {
                if (p.Value is IUIPlugin)
                {
                    return (IUIPlugin)p.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Get all supported plugins
        /// </summary>
        /// <returns>Dictionary with supported plugins</returns>
        public IDictionary<string, IPlugin> GetSupportedPlugins()
        {
            return mPlugins.Where(i => (i.Value.SupportedState == PluginSupportedState.Supported)).
                ToDictionary(d => d.Key, d => d.Value);
        }

        /// <summary>
        /// Returns the supported plugins that do not implement IUIPlugin.
        /// </summary>
        public List<IPlugin> GetSupportedCorePlugins()
        {
            return mPlugins.Values.Where(i => (i.SupportedState == PluginSupportedState.Supported) && !(i is global::Common.Plugins.IUIPlugin)).ToList();
        }
        
        public List<IUIPlugin> GetSupportedUIPlugins()
        {
            return mPlugins.Values.Where(i => (i.SupportedState == PluginSupportedState.Supported) && i is global::Common.Plugins.IUIPlugin).Select(j=> (IUIPlugin)j).ToList();
        }

        /// <summary>
        /// Sort host's plugins using specified categories and plugins order provider
        /// </summary>
        /// <param name="order">Ordering provider</param>
        public void Sort(IPluginOrder order)
        {
            // Rebuilds mPlugins from the sorted sequence. The wizard code uses this enumeration
            // order through ElementAt positions.
            mPlugins = mPlugins.OrderBy((k) => { return k.Value; }, new PluginOrderComparer(order)).
                ToDictionary(d => d.Key, d => d.Value);
        }

        public void InvokeWizards(object param)
        {
            IDictionary<string, IPlugin> plugins = Plugins;
            int pluginCount = plugins.Count;
            bool isNormalMode = false;

            // Position i indexes the supported set. The first plugin with a wizard starts with -1
            // as its from-position, which makes its FromPage -1.
            for (int i = 0; i < pluginCount; i++)
            {
                IPlugin p = plugins.ElementAt(i).Value;
                if (p is IUIPlugin && ((IUIPlugin)p).HasWizard)
                {
                    isNormalMode = true;
                    InvokeWizard(-1, i, param);
                    break;
                }
            }

            // With no wizard to show, each WizardCompleted handler is written to the console, and
            // then the event is raised at once.
            if (!isNormalMode)
            {
                if (WizardCompleted != null)
                {
                    foreach (var x in WizardCompleted.GetInvocationList())
                    {
                        Console.WriteLine(x.ToString());
                    }
                }
                if (WizardCompleted != null)
                    WizardCompleted();
            }
        }

        /// <summary>
        /// Counts pages across the supported UI plugins that have a wizard, in enumeration order.
        /// Example: wizards A (2 pages), B (3) and C (1), with fromPlugin B and plugin C, give
        /// FromPage 2+1=3, FirstWizardPage 2+3+1=6, CurrentWizard 3, TotalPagesCount 6 and
        /// TotalWizardsCount 3.
        /// </summary>
        public WizardInfo GetWizardInfo(IUIPlugin fromPlugin, IUIPlugin plugin)
        {
            int fromPage = 0;
            int firstPlugin = 0;
            int totalPages = 0;
            int currentWizard = 0;
            int totalWizards = 0;
            IDictionary<string, IPlugin> plugins = Plugins;
            WizardInfo info;

            if (fromPlugin == null)
            {
                fromPage = -1;
            }
            else
            {
                // Adds up the pages of the wizards before fromPlugin, then adds 1 to get its first
                // page, counting from 1.
                foreach (var p in plugins)
                {
                    IPlugin pp = p.Value;
                    if (pp is IUIPlugin && ((IUIPlugin)pp).HasWizard)
                    {
                        currentWizard++;
                        if (fromPlugin == pp)
                        {
                            fromPage++;
                            break;
                        }
                        int pageCount = ((IUIPlugin)pp).WizardPageCount;
                        // Each wizard is expected to report at least one page, so that every
                        // wizard starts on its own page number.
                        D.Assert(pageCount > 0);
                        fromPage += pageCount;
                    }
                }
            }

            // The count from the first loop is dropped here, and CurrentWizard becomes the 1-based
            // position of plugin among the wizards.
            currentWizard = 0;
            // If plugin is not found, FirstWizardPage ends as the total page count with no 1
            // added, and CurrentWizard ends as the wizard count.
            foreach (var p in plugins)
            {
                IPlugin pp = p.Value;
                if (pp is IUIPlugin && ((IUIPlugin)pp).HasWizard)
                {
                    currentWizard++;
                    if (plugin == pp)
                    {
                        firstPlugin++;
                        break;
                    }
                    int pageCount = ((IUIPlugin)pp).WizardPageCount;
                    D.Assert(pageCount > 0);
                    firstPlugin += pageCount;
                }
            }

            // The totals cover all wizard plugins, whatever fromPlugin and plugin are.
            foreach (var p in plugins)
            {
                IPlugin pp = p.Value;
                if (pp is IUIPlugin && ((IUIPlugin)pp).HasWizard)
                {
                    totalWizards++;
                    int pageCount = ((IUIPlugin)pp).WizardPageCount;
                    D.Assert(pageCount > 0);
                    totalPages += pageCount;
                }
            }

            info = new WizardInfo
            {
                FromPage = fromPage,
                FirstWizardPage = firstPlugin,
                TotalPagesCount = totalPages,
                CurrentWizard = currentWizard,
                TotalWizardsCount = totalWizards,
            };

            return info;
        }

        /// <summary>
        /// Check plugin presence
        /// </summary>
        /// <param name="key">Plugin key</param>
        /// <returns></returns>
        public bool HasPlugin(string key)
        {
            // Looks only in the supported set, so a stored plugin whose state is not Supported
            // gives false. The result is also false after Dispose.
            return (mPlugins != null) && (Plugins.ContainsKey(key));
        }

        /// <summary>
        /// Is this plugin supported?
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool IsSupportedPlugin(string key)
        {
            // Gives the same result as HasPlugin: true only for a key in the supported set, and
            // false after Dispose.
            if (mPlugins != null)
            {
                var supportedPlugins = mPlugins.Where(i => (i.Value.SupportedState == PluginSupportedState.Supported)).
                                        ToDictionary(d => d.Key, d => d.Value);                
                if (supportedPlugins != null)
                {
                    return supportedPlugins.ContainsKey(key);
                }
            }

            return false;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Initialize host's plugins
        /// </summary>
        private void Initialize(string pluginsNamespace, object userParam, bool toInitialize)
        {
            // Scan all loaded assemblies for the Plugins
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            // A failure in one assembly is logged as a warning and the scan moves on to the next
            // assembly. Types of the failed assembly that come after the failing point are not
            // created.
            foreach (Assembly assembly in assemblies)
            {
                try
                {
                    // Matches the namespace as an ordinal prefix, so a namespace such as
                    // Foo.PluginsExtra also matches Foo.Plugins. The interface is found by its
                    // simple name, IPlugin.
                    Type[] types = assembly.GetTypes().Where(t =>
                                    t.Namespace != null &&
                                    t.Namespace.Length >= pluginsNamespace.Length &&
                                    string.Equals(t.Namespace.Substring(0, pluginsNamespace.Length),
                                        pluginsNamespace,
                                        StringComparison.Ordinal) &&
                                    t.GetInterface("IPlugin") != null).ToArray();

                    foreach (Type val in types)
                    {
                        // Passes false for needNotify, so notification waits until every assembly
                        // has been scanned.
                        Create(val, null, false);
                    }
                }
                catch (ReflectionTypeLoadException e)
                {
                    D.LogW("Relection type load exception - " + e);
                }
                catch (Exception e)
                {
                    D.LogW("Exception when binding - " + e);
                }
            }

            // Only supported plugins get OnCreated, with the caller's userParam and toInitialize.
            foreach (var i in Plugins)
            {
                i.Value.OnCreated(this, userParam, toInitialize);
            }
        }

        /// <summary>
        /// Creates a plugin only if both optional rights validators named in its PluginAttribute
        /// return true. A rejected type is neither constructed nor stored.
        /// </summary>
        private void Create(Type t, object userParam, bool needNotify)
        {
            object[] atts = t.GetCustomAttributes(typeof(PluginAttribute), true);
            // These checks go through Debug.Assert: exactly one PluginAttribute, and a non-empty
            // name that is not already stored.
            D.Assert(atts.Length == 1);
            string name = ((PluginAttribute)atts[0]).Name;
            D.Assert(!string.IsNullOrEmpty(name));
            D.Assert(!mPlugins.ContainsKey(name));

            // Check license rights
            bool isSupported = true;
            string licenseValidatorMethodName = ((PluginAttribute)atts[0]).LicenseRightsValidator;
            // A validator must be a public static method, which may be inherited, that takes the
            // rights array and returns bool.
            if (isSupported && !string.IsNullOrEmpty(licenseValidatorMethodName))
            {
                D.Assert(LicenceRights != null);
                var licenseValidatorMethod = t.GetMethod(licenseValidatorMethodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                D.Assert(licenseValidatorMethod != null);
                isSupported = (bool)licenseValidatorMethod.Invoke(null, new object[] {LicenceRights});
            }
            
            // Check user rights
            string userValidatorMethodName = ((PluginAttribute)atts[0]).UserRightsValidator;
            // The user-rights validator runs only if the license check passed.
            if (isSupported && !string.IsNullOrEmpty(userValidatorMethodName))
            {
                D.Assert(UserRights != null);
                var userValidatorMethod = t.GetMethod(userValidatorMethodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                D.Assert(userValidatorMethod != null);
                isSupported = (bool)userValidatorMethod.Invoke(null, new object[] {UserRights});                
            }            
            
            if (isSupported)
            {
                IPlugin p = (IPlugin)Activator.CreateInstance(t);
                // SupportedState comes from the plugin itself, so a plugin that was constructed is
                // still left out of Plugins if it reports any state other than Supported.
                p.SupportedState = p.GetPluginSupportedState();
                // Retrieve category name
                string category = ((PluginAttribute)atts[0]).CategoryName;
                // A missing category becomes an empty string, which the comparer treats as
                // unlisted unless the order names it.
                p.Category = category ?? string.Empty;
                p.Name = name;
                // Assigns through the indexer, so a name that is already stored is replaced
                // instead of throwing.
                mPlugins[name] = p;
                // Only the public Create notifies here, and on this path toInitialize is always
                // false.
                if (needNotify && p.SupportedState == PluginSupportedState.Supported)
                    p.OnCreated(this, userParam, false);
            }
        }

        /// <summary>
        /// Shows the wizard at wizardPosition, an index into the supported set. int.MinValue means
        /// there is no previous wizard and int.MaxValue means there is no next one.
        /// </summary>
        private void InvokeWizard(int fromWizardPosition, int wizardPosition, object param)
        {
            // Previous on the first wizard does nothing.
            if (wizardPosition == int.MinValue)
                return;

            // Next on the last wizard ends the sequence.
            if (wizardPosition == int.MaxValue)
            {
                if (WizardCompleted != null)
                    WizardCompleted();
                return;
            }

            // Plugins is recomputed here, so positions refer to the current supported set.
            IDictionary<string, IPlugin> plugins = Plugins;
            int previousWizardPosition = int.MinValue;

            // The previous and next positions are found now and captured by the callbacks below,
            // so they stay fixed even if the set changes later.
            for (int i = wizardPosition - 1; i >= 0; i--)
            {
                IPlugin p = plugins.ElementAt(i).Value;
                if (p is IUIPlugin && ((IUIPlugin)p).HasWizard)
                {
                    previousWizardPosition = i;
                    break;
                }
            }

            int pluginCount = plugins.Count;
            int nextWizardPosition = int.MaxValue;

            for (int i = wizardPosition + 1; i < pluginCount; i++)
            {
                IPlugin p = plugins.ElementAt(i).Value;
                if (p is IUIPlugin && ((IUIPlugin)p).HasWizard)
                {
                    nextWizardPosition = i;
                    break;
                }
            }

            // called on 'Previous' button clicked
            Action startPrevious = () =>
            {
                InvokeWizard(wizardPosition, previousWizardPosition, param);
            };
            // called on 'Next' button clicked
            Action startNext = () =>
            {
                InvokeWizard(wizardPosition, nextWizardPosition, param);
            };
            // called on 'Cancel' button clicked
            Action exit = () =>
            {
                if (WizardCompleted != null)
                    WizardCompleted();
            };


            // A from-position outside the set, such as the -1 passed by InvokeWizards, gives no
            // from-plugin and therefore FromPage -1.
            IPlugin fromPlugin = fromWizardPosition >= 0 && fromWizardPosition < plugins.Count ?
                plugins.ElementAt(fromWizardPosition).Value : null;
            IPlugin plugin = plugins.ElementAt(wizardPosition).Value;
            D.Assert(plugin is IUIPlugin && ((IUIPlugin)plugin).HasWizard);

            IUIPlugin fromUIPlugin = fromPlugin == null ? null : (IUIPlugin)fromPlugin;
            IUIPlugin uiPlugin = (IUIPlugin)plugin;
            uiPlugin.OnWizardStarts(this, GetWizardInfo(fromUIPlugin, uiPlugin),
                startPrevious, startNext, exit, param);
        }
        #endregion
    }
}
