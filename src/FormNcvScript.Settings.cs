/*
 * Persists four user-scoped values for the NCV script form through the ClassSettings base: the
 * last script path, the bin-file folder, and the window location and size. Each property reads and
 * writes the base indexer under its own key, and DefaultSettingValue supplies the value used when
 * nothing has been stored yet.
 */
using System.Configuration;
using System.Drawing;

namespace MarinePlotter
{
    public partial class FormNcvScript
    { 
        protected sealed class Settings : ClassSettings
        {
            /// <summary>
            /// An empty value means there is no script to reopen. FormNcvScript clears it when it
            /// generates a script.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("")]
            public string Pathname
            {
                get
                {
                    return (string)this["Pathname"];
                }
                set
                {
                    this["Pathname"] = value;
                }
            }

            /// <summary>
            /// FileNew, ComputeLevels and a loaded script's binfolder attribute all read or replace
            /// this.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("")]
            public string BinFolder
            {
                get
                {
                    return (string) this["BinFolder"];
                }
                set
                {
                    this["BinFolder"] = value;
                }
            }

            /// <summary>
            /// FormNcvScript passes this default through GetValidFormLocation before using it.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get
                {
                    return (Point)this["FormLocation"];
                }
                set
                {
                    this["FormLocation"] = value;
                }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("400, 300")]
            public Size FormSize
            {
                get
                {
                    return (Size)this["FormSize"];
                }
                set
                {
                    this["FormSize"] = value;
                }
            }
        }
    }
}
