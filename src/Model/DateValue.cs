/*
 * Pairs a StartTime and an EndTime, with no check between them.
 */
using System;

namespace FaceRecognition.Model
{
    public class DateValue
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
