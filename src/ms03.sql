CREATE TABLE GPS_History (
    gps_info_history_auto_id INTEGER PRIMARY KEY AUTOINCREMENT,
    sn_imei_id NVARCHAR(50),
    l_datetime DATETIME NOT NULL,
    r_datetime DATETIME NOT NULL,
    address NVARCHAR(500)
);
