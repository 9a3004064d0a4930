/*
 * Holds one name/value pair of application data as a COM-visible field object. Other classes in
 * this namespace build it through the internal constructor when turning rows of a two-column field
 * array into fields; the public constructor leaves both strings null until the setters run.
 */
using System;
using Interop.DVRProxyInterfaces;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    public class AppDataField : Interop.DVRProxyInterfaces.AppDataField, IAppDataField
    {
        private String name;
        private String value;

        // Used when a field is created through the CLSID lookup; Name and Value are set after.
        public AppDataField()
        {
        }

        internal AppDataField(String name, String value)
        {
            this.name = name;
            this.value = value;
        }

        public String Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public String Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }
    }
}
