/*
 * Holds the capabilities of device models, read from AccountModels.xml in the program's base
 * directory. Find loads the file once, on first use and under a lock, into a static dictionary
 * keyed by model name. Each model element supplies a generation and boolean flags, and later
 * lookups only read the dictionary. A model built from a generation alone keeps every flag false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Fenvevo.Account.Controllers.AccountController.ModelHandling
{
    /// <summary>
    /// What the account functions of one device model can do, as the model list AccountModels.xml
    /// (beside the program) says.
    /// </summary>
    public class AccountModel
    {
        public enum DeviceGenerations
        {
            Unknown,
            /// <summary>
            /// Each alias has the value of the name before it, so Enum.Parse and TryParse accept
            /// either spelling.
            /// </summary>
            UnKnown = Unknown,
            Generation_SF,
            SF = Generation_SF,
            Generation_WC1,
            Generation_WC2,
            Generation_WC3,
            Generation_GDI3,
            EappConf_2,
            EappConf_5,
            jsAPl120,
            jsAPl130,
            jsAPl155
        }

        public const string ModelListFile = "AccountModels.xml";
        private static Dictionary<string, AccountModel> models;

        public AccountModel(DeviceGenerations generation)
        {
            DeviceGeneration = generation;
        }

        public DeviceGenerations DeviceGeneration { get; private set; }

        public bool CanBeSource { get; private set; }

        public bool CanBeDestination { get; private set; }

        public bool IsColor { get; private set; }

        public bool IsMFP { get; private set; }

        /// <summary>The device keeps the accounts' names.</summary>
        public bool Caption { get; private set; }

        public bool Support_AccountModeMain { get; private set; }

        /// <summary>The model of that name in the model list, null for a model it lacks.</summary>
        internal static AccountModel Find(string modelName)
        {
            // The lock covers both loading and lookup, so concurrent first calls load the file
            // only once.
            lock (typeof(AccountModel))
            {
                if (models == null)
                {
                    models = new Dictionary<string, AccountModel>();
                    // The generation attribute must name a DeviceGenerations member or number, or
                    // Enum.Parse throws. When two elements share a name, the last one wins.
                    foreach (XElement m in XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ModelListFile)).Root.Elements("model"))
                        models[(string)m.Attribute("name")] = new AccountModel((DeviceGenerations)Enum.Parse(typeof(DeviceGenerations), (string)m.Attribute("generation")))
                        {
                            // A missing flag attribute reads as false; a present one must be an
                            // XML boolean such as true or 1.
                            IsColor = (bool?)m.Attribute("color") ?? false,
                            IsMFP = (bool?)m.Attribute("mfp") ?? false,
                            CanBeSource = (bool?)m.Attribute("source") ?? false,
                            CanBeDestination = (bool?)m.Attribute("destination") ?? false,
                            Caption = (bool?)m.Attribute("caption") ?? false,
                            Support_AccountModeMain = (bool?)m.Attribute("accountModeMain") ?? false,
                        };
                }
                AccountModel model;
                // A null name returns null instead of reaching TryGetValue, which would throw on a
                // null key.
                return modelName != null && models.TryGetValue(modelName, out model) ? model : null;
            }
        }
    }
}
