namespace MainCtrl
{
    public class CommonEnums
    {
        // Bytecode定義
        public enum CommandType : byte
        {
            Request = 0x00,
            KeepAlive = 0x01,
            Ack = 0x06,
            Nak = 0x15
        };


        public CommonEnums()
        {
        }
    }
}
