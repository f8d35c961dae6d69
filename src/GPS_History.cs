/*
 * Row type for the GPS history table, with one property per column, reached through the
 * GPS_History set of the database context. The queue handler looks for at most one row per message
 * by matching the device id and both timestamps against the incoming GPS_Last. It then fills in
 * only the address and saves. Nullable wrappers mark columns that may hold no value.
 */
using System;

namespace FromRabbitMqtoAddress
{
    public partial class GPS_History
    {
        public long gps_info_history_auto_id { get; set; }
        /// <summary>
        /// Together with l_datetime and r_datetime this forms the lookup key. The handler compares
        /// all three for equality, so the stored timestamps must match the message's exactly.
        /// </summary>
        public string sn_imei_id { get; set; }
        public Nullable<int> alarm_id { get; set; }
        public System.DateTime l_datetime { get; set; }
        public System.DateTime r_datetime { get; set; }
        /// <summary>
        /// Plain doubles. The cache key is built from the message's GPS_Last copies, not from
        /// these.
        /// </summary>
        public double latitude { get; set; }
        public double longitude { get; set; }
        public Nullable<double> speed { get; set; }
        public Nullable<int> altitude { get; set; }
        public Nullable<int> azimuth { get; set; }
        public Nullable<bool> gps_valid { get; set; }
        public Nullable<double> hdop { get; set; }
        /// <summary>
        /// This is the only column the handler writes. It receives a cached address, the lookup
        /// service's response body, or the text "Error" when that call failed.
        /// </summary>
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
