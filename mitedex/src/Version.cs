/*
 * Parses a dotted version string into four unsigned numbers, prints them back in dotted form, and
 * compares two versions part by part. The parts are set only by the constructor through Parse and
 * have no setters, so a Version does not change after it is built. Equality and ordering both
 * check PublishVersion, then SetupVersion, AlphaVersion and BetaVersion, so the first part that
 * differs decides the result.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace mitedex {
    /// <summary>
    /// Beltaro Version Manager
    /// </summary>
    public class Version {
        /// <summary>
        /// All four parts start at 0, so the parameterless constructor yields 0.0.0.0.
        /// </summary>
        uint publishversion = 0;
        uint setupversion = 0;
        uint alphaversion = 0;
        uint betaversion = 0;
        
        public uint PublishVersion {
            get {
                return publishversion;
            }
        }
        
        public uint SetupVersion {
            get {
                return setupversion;
            }
        }
        
        public uint AlphaVersion {
            get {
                return alphaversion;
            }
        }
        
        public uint BetaVersion {
            get {
                return betaversion;
            }
        }

        public Version() {
        }

        public Version(string Version) {
            Parse(Version);
        }
        
        /// <summary>
        /// Parse Version
        /// </summary>
        private void Parse(string version) {
            // valu collects the digits of the current segment, and x counts the dots seen so far,
            // which selects the field that the next finished segment fills.
            StringBuilder valu = new StringBuilder();
            int x = 0;
            foreach (char c in version) {
                switch (c) {
                    case '.':
                        switch (x) {
                            case 0:
                                // An empty segment, as in "1..3.4", hands an empty string to
                                // Convert.ToUInt32, which throws FormatException; a segment above
                                // uint.MaxValue throws OverflowException.
                                publishversion = Convert.ToUInt32(valu.ToString());
                                valu = new StringBuilder();
                                break;
                            case 1:
                                setupversion = Convert.ToUInt32(valu.ToString());
                                valu = new StringBuilder();
                                break;
                            case 2:
                                alphaversion = Convert.ToUInt32(valu.ToString());
                                valu = new StringBuilder();
                                break;
                            case 3:
                                betaversion = Convert.ToUInt32(valu.ToString());
                                valu = new StringBuilder();
                                break;
                        }
                        x++;
                        break;
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        valu.Append(c);
                        break;
                }
            }
            betaversion = Convert.ToUInt32(valu.ToString());
            valu = new StringBuilder();
        }
        
        /// <summary>
        /// Override to string
        /// </summary>
        public override string ToString() {
            StringBuilder version = new StringBuilder();
            version.Append(this.PublishVersion);
            version.Append('.');
            version.Append(this.SetupVersion);
            version.Append('.');
            version.Append(this.AlphaVersion);
            version.Append('.');
            version.Append(this.BetaVersion);
            return version.ToString();
        }

        /// <summary>
        /// Returns true only for another Version whose four parts all match; null or an object of
        /// any other type gives false.
        /// </summary>
        public override bool Equals(object obj) {
            bool output = false;
                if (obj is Version) {
                    Version ver = (Version)obj;
                    if (ver.PublishVersion == this.PublishVersion && ver.SetupVersion == this.SetupVersion && ver.AlphaVersion == this.AlphaVersion && ver.BetaVersion == this.BetaVersion) {
                        output = true;
                    }
                }
            return output;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        private static int Compare(Version v1, Version v2) {
            if (v1.PublishVersion != v2.PublishVersion) return v1.PublishVersion.CompareTo(v2.PublishVersion);
            if (v1.SetupVersion != v2.SetupVersion) return v1.SetupVersion.CompareTo(v2.SetupVersion);
            if (v1.AlphaVersion != v2.AlphaVersion) return v1.AlphaVersion.CompareTo(v2.AlphaVersion);
            return v1.BetaVersion.CompareTo(v2.BetaVersion);
        }

        /// <summary>
        /// Compares the four parts directly, as Equals does, and != is its exact negation.
        /// </summary>
        public static bool operator ==(Version v1, Version v2) {
            if (v1.PublishVersion == v2.PublishVersion && v1.SetupVersion == v2.SetupVersion && v1.AlphaVersion == v2.AlphaVersion && v1.BetaVersion == v2.BetaVersion) {
                return true; 
            }
            return false;
        }

        public static bool operator !=(Version v1, Version v2) {
            if (v1.PublishVersion != v2.PublishVersion || v1.SetupVersion != v2.SetupVersion || v1.AlphaVersion != v2.AlphaVersion || v1.BetaVersion != v2.BetaVersion) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// All four ordering operators reduce to the sign that Compare returns.
        /// </summary>
        public static bool operator <(Version v1, Version v2) {
            return Compare(v1, v2) < 0;
        }

        public static bool operator >(Version v1, Version v2) {
            return Compare(v1, v2) > 0;
        }

        public static bool operator <=(Version v1, Version v2) {
            return Compare(v1, v2) <= 0;
        }

        public static bool operator >=(Version v1, Version v2) {
            return Compare(v1, v2) >= 0;
        }
        
    }
}
