/*
 * Data-contract shape of a result response: the inherited HEADER plus a PARA object carrying a
 * result value and code and an X, Y, Z position, all held as strings. PARA and its two nested
 * objects are created by initializers, but the strings themselves start as null.
 */
using System.Runtime.Serialization;

namespace MainCtrl
{
    [DataContract]
    public class ResponseResult : Command
    {
        [DataContract]
        public class ResultParam
        {
            [DataContract]
            public class ResultInformation
            {
                [DataMember(Name = "Value", Order = 0)]
                public string Value { get; set; }

                [DataMember(Name = "Code", Order = 1)]
                public string Code { get; set; }
            }

            [DataContract]
            public class OriginInformation
            {
                [DataMember(Name = "X", Order = 0)]
                public string X { get; set; }

                [DataMember(Name = "Y", Order = 1)]
                public string Y { get; set; }

                [DataMember(Name = "Z", Order = 2)]
                public string Z { get; set; }
            }


            [DataMember(Name = "Result", Order = 0)]
            public ResultInformation Result { get; set; } = new ResultInformation();

            [DataMember(Name = "Position", Order = 1)]
            public OriginInformation Position { get; set; } = new OriginInformation();
        }


        /// <summary>
        /// Serialized after HEADER because of Order 1.
        /// </summary>
        [DataMember(Name = "PARA", Order = 1)]
        public ResultParam Param { get; set; } = new ResultParam();

    }
}
