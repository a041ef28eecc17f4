/*
 * Column-name constants for CSV output. Each name that carries a bracketed suffix gives the unit
 * of that column's values, such as seconds, millimetres, square or cubic metres, or metres.
 */
using System;

namespace prtExtJobProcessor
{
    public class CSVHeaders
    {
        public const string HeaderName_SerialNumber = "SerialNumber";
        public const string HeaderName_JobID = "JobID";
        public const string HeaderName_Result = "Result";
        public const string HeaderName_StartTime = "StartTime";
        public const string HeaderName_EndTime = "EndTime";
        public const string HeaderName_JobName = "JobName";
        /// <summary>
        /// The bracketed part is part of the column name itself, so any code that looks up a column
        /// by name must include it.
        /// </summary>
        public const string HeaderName_PrintingTime = "PrintingTime[sec]";
        public const string HeaderName_Width = "Width[mm]";
        public const string HeaderName_Length = "Length[mm]";
        public const string HeaderName_Height = "Height[mm]";
        public const string HeaderName_PrintArea = "PrintArea[m2]";
        public const string HeaderName_PrintVolume = "PrintVolume[m3]";
        public const string HeaderName_JobSequence = "JobSequence";
        public const string HeaderName_TotalJobSequence = "TotalJobSequence";
        public const string HeaderName_ErrorCode = "ErrorCode";
        public const string HeaderName_ErrorDetail = "ErrorDetail";
        public const string HeaderName_DateTime = "DateTime";
        public const string HeaderName_PrintLength = "PrintLength[m]";
    }
}
