/*
 * Data-contract shape of a phase response: the inherited HEADER, followed by a PARA object with a
 * status block and a block of print figures. Every value is an unsigned 32-bit number except the
 * status text. PARA and both nested blocks are created by initializers, so none of them is null on
 * a new instance.
 */
using System;
using System.Runtime.Serialization;

namespace MainCtrl
{
    [DataContract]
    public class ResponsePhase : Command
    {
        [DataContract]
        public class PhaseParam
        {
            [DataContract]
            public class Sts
            {
                [DataMember(Name = "Overall", Order = 0)]
                public UInt32 Overall { get; set; }

                [DataMember(Name = "Value", Order = 1)]
                public UInt32 Value { get; set; }

                /// <summary>
                /// Contents has no initializer and stays null until it is set.
                /// </summary>
                [DataMember(Name = "Contents", Order = 2)]
                public string Contents { get; set; }

                /// <summary>
                /// Information shares Order 1 with Value; DataContractSerializer breaks such ties
                /// alphabetically, so Information is written before Value.
                /// </summary>
                [DataMember(Name = "Information", Order = 1)]
                public UInt32 Information { get; set; }
            }

            [DataContract]
            public class PrtInfo
            {
                [DataMember(Name = "Phase", Order = 0)]
                public UInt32 Phase { get; set; }

                [DataMember(Name = "TotalLength", Order = 1)]
                public UInt32 TotalLength { get; set; }

                [DataMember(Name = "Length", Order = 2)]
                public UInt32 Length { get; set; }

                [DataMember(Name = "Feed", Order = 3)]
                public UInt32 Feed { get; set; }

                [DataMember(Name = "RealSqm", Order = 4)]
                public UInt32 RealSqm { get; set; }

                [DataMember(Name = "RealLm", Order = 5)]
                public UInt32 RealLm { get; set; }

                [DataMember(Name = "TotalTime", Order = 6)]
                public UInt32 TotalTime { get; set; }

                [DataMember(Name = "FeedJobs", Order = 7)]
                public UInt32 FeedJobs { get; set; }

                [DataMember(Name = "FeedJobNo", Order = 8)]
                public UInt32 FeedJobNo { get; set; }
            }


            [DataMember(Name = "Status", Order = 0)]
            public Sts Status { get; set; } = new Sts();

            [DataMember(Name = "PrintInfo", Order = 1)]
            public PrtInfo PrintInfo { get; set; } = new PrtInfo();
        }


        /// <summary>
        /// Order 1 places PARA after the inherited HEADER, which has Order 0.
        /// </summary>
        [DataMember(Name = "PARA", Order = 1)]
        public PhaseParam Param { get; set; } = new PhaseParam();

    }
}
