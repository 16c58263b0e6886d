namespace LANNOTRA
{
    /// <summary>
    /// Modbus RTU 的 CRC-16 與 Modbus ASCII 的 LRC
    /// </summary>
    public static class Modbus
    {
        /// <summary>
        /// CRC-16 (初值 0xFFFF, 多項式 0xA001); [0] 為低位元組, 先送出
        /// </summary>
        public static byte[] CalculateCrc(byte[] buf, int len)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= buf[i];
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return new byte[] { (byte)(crc & 0xFF), (byte)(crc >> 8) };
        }

        /// <summary>
        /// LRC: 位元組總和的二補數
        /// </summary>
        public static byte CalculateLrc(byte[] buf)
        {
            byte sum = 0;
            foreach (byte b in buf) sum += b;
            return (byte)(-sum);
        }
    }
}
