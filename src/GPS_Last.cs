/*
 * Shape of each JSON message read from the queue. Newtonsoft fills the properties whose names
 * match JSON keys and leaves absent ones at their defaults. The handler uses the id only for
 * logging, sn_imei_id and the two timestamps to find the history row, and latitude and longitude
 * for the cache key and lookup query. It is also a set on the database context, though the handler
 * does not query that set.
 */
using System;

namespace FromRabbitMqtoAddress
{
    public partial class GPS_Last
    {
        /// <summary>
        /// This is an int here while the history key is a long; the handler only prints it.
        /// </summary>
        public int gps_info_last_auto_id { get; set; }
        public string sn_imei_id { get; set; }
        /// <summary>
        /// Unlike the history copy this is not nullable, so a message without alarm_id leaves it at
        /// 0.
        /// </summary>
        public int alarm_id { get; set; }
        public System.DateTime l_datetime { get; set; }
        public System.DateTime r_datetime { get; set; }
        /// <summary>
        /// These two values form the cache key and the lookup query string exactly as
        /// double.ToString renders them in the invariant culture.
        /// </summary>
        public double latitude { get; set; }
        public double longitude { get; set; }
        public Nullable<double> speed { get; set; }
        public Nullable<int> altitude { get; set; }
        public Nullable<int> azimuth { get; set; }
        public Nullable<bool> gps_valid { get; set; }
        public Nullable<double> hdop { get; set; }
        public string address { get; set; }
        public Nullable<bool> completed { get; set; }
        public string gsm_station_id { get; set; }
        public Nullable<int> journey { get; set; }
        public Nullable<int> run_time { get; set; }
        public string tracker_state { get; set; }
        public Nullable<int> satellite_number { get; set; }
        public Nullable<int> gsm_signal { get; set; }
        public Nullable<double> ad1 { get; set; }
        public Nullable<double> ad2 { get; set; }
        public Nullable<double> ad3 { get; set; }
        public Nullable<double> ad4 { get; set; }
        public Nullable<double> ad5 { get; set; }
        public Nullable<double> ad6 { get; set; }
        public Nullable<double> ad7 { get; set; }
        public Nullable<double> ad8 { get; set; }
        public Nullable<int> extend_alarm_id { get; set; }
        public string extend_alarm_info { get; set; }
        public Nullable<int> extend_data_ver { get; set; }
        public byte[] extend_data { get; set; }
        public byte[] obd_stream { get; set; }
        public string extend_state { get; set; }
        public string extend_str { get; set; }
    }
}
