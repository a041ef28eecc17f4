/*
 * Defines the data-contract shapes of a command message. Every Command carries a header of four
 * string fields serialized under "HEADER", and CommandGeneric adds a "PARA" object holding an open
 * key/value dictionary. The constructors create these objects, so Header, Param and Items are
 * never null on a freshly built instance, and the header strings start as String.Empty rather than
 * null.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;

namespace MainCtrl
{
    [DataContract]
    public class Command
    {
        [DataContract]
        public class CmdHeader
        {
            [DataMember(Name = "Id", Order = 0)]
            public string Id { get; set; } = String.Empty;

            [DataMember(Name = "Cmd", Order = 1)]
            public string Cmd { get; set; } = String.Empty;

            [DataMember(Name = "Seq", Order = 2)]
            public string Seq { get; set; } = String.Empty;

            [DataMember(Name = "Res", Order = 3)]
            public string Res { get; set; } = String.Empty;
        }


        [DataMember(Name = "HEADER", Order = 0)]
        public CmdHeader Header { get; set; }


        public Command()
        {
            Header = new CmdHeader();
        }
    }

    [DataContract]
    public class CommandGeneric : Command
    {
        /// <summary>
        /// Order 1 places PARA after the inherited HEADER, which has Order 0, when the object is
        /// serialized.
        /// </summary>
        [DataMember(Name = "PARA", Order = 1)]
        public CommandGenericParam Param { get; set; }


        public CommandGeneric()
        {
            Param = new CommandGenericParam();
        }
    }

    [DataContract]
    public class CommandGenericParam
    {
        public Dictionary<string, object> Items { get; set; }


        public CommandGenericParam()
        {
            Items = new Dictionary<string, object>();
        }
    }
}
