namespace WiFi_Utility
{
    /// <summary>
    /// One adapter address as NetInterfaceForm lists it.
    /// </summary>
    public struct IPAddressInfo
    {
        public byte[] ipaddr;
        public byte[] macaddr;
        public string name;
        public string ipaddrStr;
        public string macaddrStr;
        public string ConnectionName;
    }
}
