/*
 * Scans the assemblies already loaded in the current AppDomain for types in "RenvoNor" namespaces
 * that implement IStaticGateway and have a type initializer, and creates one instance of each
 * through its public parameterless constructor so that the initializer runs. A static flag, set
 * when the scan starts, makes later calls return at once. For that reason, the gateway assemblies
 * must be loaded before the first call.
 */
namespace RenvoNor.Themes.Server
{
    using System;
    using System.Reflection;

    using Gizmox.WebGUI.Common.Interfaces;
    using Gizmox.WebGUI.Hosting;
    using Gizmox.WebGUI.Server;

    /// <summary>
    /// The RenvoNor Router.
    /// </summary>
    public class RenvoNorRouter : Router
    {
        #region Fields

        /// <summary>
        /// Shared by every caller in the AppDomain.
        /// </summary>
        private static bool mblnStaticGatewaysInitialized;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Static initializer.
        /// </summary>
        static RenvoNorRouter()
        {
            mblnStaticGatewaysInitialized = false;
        }

        /// <summary>
        /// Initialize static gateways declared in the RenvoNor assemblies.
        /// </summary>
        public static void InitializeStaticGateways()
        {
            if (mblnStaticGatewaysInitialized)
            {
                return;
            }

            // The flag is set before the scan rather than after it, so if a constructor throws
            // partway through, later calls still return without rescanning.
            mblnStaticGatewaysInitialized = true;
            AppDomain objAppDomain = AppDomain.CurrentDomain;
            Assembly[] objAssemblies = objAppDomain.GetAssemblies();

            // Go over assemblies
            foreach (Assembly objAssembly in objAssemblies)
            {
                // GetTypes loads every type in each loaded assembly; where some can't be loaded,
                // those that can are scanned. Only assemblies already loaded at this moment are
                // scanned.
                Type[] objTypes;
                try
                {
                    objTypes = objAssembly.GetTypes();
                }
                catch (ReflectionTypeLoadException objException)
                {
                    // Types holds the types that loaded, with a null in each slot whose type
                    // failed, which is why the filter below checks objType for null.
                    objTypes = objException.Types;
                }
                foreach (Type objType in objTypes)
                {
                    // Check only types in the RenvoNor namespaces
                    if (objType != null && objType.Namespace != null && objType.Namespace.StartsWith("RenvoNor"))
                    {
                        // GetInterfaces also returns inherited interfaces, so a class that derives
                        // from a gateway class passes this check too.
                        bool blnImplementsStaticGateway = false;
                        Type[] objTypeInterfaces = objType.GetInterfaces();
                        foreach (Type objTypeInterface in objTypeInterfaces)
                        {
                            if (objTypeInterface == typeof(IStaticGateway))
                            {
                                blnImplementsStaticGateway = true;
                                break;
                            }
                        }

                        if (blnImplementsStaticGateway)
                        {
                            bool blnHasStaticConstructor = false;
                            // Type initializers are private and static, so these flags find the
                            // .cctor, which C# emits for an explicit static constructor or for
                            // static field initializers; types without one are skipped.
                            ConstructorInfo[] objStaticConstructorInfos = objType.GetConstructors(BindingFlags.Static | BindingFlags.NonPublic);
                            foreach (ConstructorInfo objStaticConstructorInfo in objStaticConstructorInfos)
                            {
                                if (objStaticConstructorInfo.IsStatic && objStaticConstructorInfo.GetParameters().Length == 0)
                                {
                                    blnHasStaticConstructor = true;
                                    break;
                                }
                            }

                            if (blnHasStaticConstructor)
                            {
                                ConstructorInfo[] objConstructorInfos = objType.GetConstructors();
                                foreach (ConstructorInfo objConstructorInfo in objConstructorInfos)
                                {
                                    // Without flags, GetConstructors lists only public instance
                                    // constructors. Invoking the parameterless one creates an
                                    // instance that is then discarded, and the runtime runs the
                                    // type initializer first. An exception from a constructor ends
                                    // the scan.
                                    if (!objConstructorInfo.IsStatic && objConstructorInfo.GetParameters().Length == 0)
                                    {
                                        objConstructorInfo.Invoke(new object[0]);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override Context CreateContext(HostContext objHostContext)
        {
            // Every context this router creates is a RenvoNorContext built from the host
            // context.
            return new RenvoNorContext(objHostContext);
        }


        #endregion Methods
    }
}
