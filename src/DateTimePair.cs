/*
 * Holds a pair of DateTime values and exposes each as an OFX-tagged string, formatted as
 * yyyyMMddHHmmss on read and parsed through Utility.ConvertStringToDateTime on write.
 */
using ramen;
using System;

namespace ramen
{
    public class DateTimePair
    {
        public DateTime t0;
        public DateTime t1;

        /// <summary>
        /// Both ends start at DateTime.MinValue when no values are given.
        /// </summary>
        public DateTimePair()
        {
            this.t0 = DateTime.MinValue;
            this.t1 = DateTime.MinValue;
        }

        public DateTimePair(DateTime t0x, DateTime t1x)
        {
            this.t0 = t0x;
            this.t1 = t1x;
        }

        [OFX("t0")]
        public string st0
        {
            get { return this.t0.ToString("yyyyMMddHHmmss"); }
            set { this.t0 = Utility.ConvertStringToDateTime(value); }
        }

        [OFX("t1")]
        public string st1
        {
            get { return this.t1.ToString("yyyyMMddHHmmss"); }
            set { this.t1 = Utility.ConvertStringToDateTime(value); }
        }
    }
}
