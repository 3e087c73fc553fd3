-- Local branch databases of OMSDataSync: oms_leopards, oms_leopards_online, elrolia and lcs.
-- Loaded once on a fresh MariaDB data folder (lower_case_table_names=1) by scripts/services.sh.
CREATE DATABASE IF NOT EXISTS oms_leopards;
CREATE DATABASE IF NOT EXISTS oms_leopards_online;
CREATE DATABASE IF NOT EXISTS elrolia;
CREATE DATABASE IF NOT EXISTS lcs;

-- The branch's stations.
CREATE TABLE oms_leopards.control (station_id INT NOT NULL PRIMARY KEY);

CREATE TABLE oms_leopards.db_script (station_id INT, status INT);

CREATE TABLE oms_leopards.fileinfo (
  filename VARCHAR(255) NOT NULL, parentfolder VARCHAR(255) NOT NULL, filesize DOUBLE, createdate DATETIME,
  lut DOUBLE, version VARCHAR(50), PRIMARY KEY (filename, parentfolder));

-- Uploads: the main tables are sent while sync=0, their logs while sync=1.
CREATE TABLE oms_leopards.dispatch_gatepass (
  van_no INT NOT NULL, van_name VARCHAR(100), trans_id BIGINT NOT NULL, route_id INT, route_name VARCHAR(100),
  route_dest_id INT, division VARCHAR(50), driver_id INT, driver_name VARCHAR(100), gc_id INT, gc_name VARCHAR(100),
  branch_id INT NOT NULL, branch_name VARCHAR(100), dest_city_id INT, dest_name VARCHAR(100), seal_no VARCHAR(50),
  open_date DATETIME, close_date DATETIME, is_open TINYINT(1), transport_mode VARCHAR(50), sync TINYINT(1) DEFAULT 0,
  is_deleted TINYINT(1) DEFAULT 0, created_by INT, created_date DATETIME, modified_by INT, modified_date DATETIME,
  handling_instruction VARCHAR(255), special_instruction VARCHAR(255), activity DATETIME, lut DOUBLE, screen_id INT,
  is_combined TINYINT(1) DEFAULT 0, PRIMARY KEY (van_no, trans_id, branch_id));

CREATE TABLE oms_leopards.dispatch_details (
  id BIGINT, cn_number VARCHAR(50), short_cn INT, item_no VARCHAR(50) NOT NULL, item_type VARCHAR(20),
  category VARCHAR(50), book_type_id INT, origin_id INT, dest_id INT, status VARCHAR(20), dispatch_date DATE,
  dispatch_time VARCHAR(20), weight DECIMAL(12,2), vol_weight DECIMAL(12,2), mbag_weight DECIMAL(12,2), pcs INT,
  amount DOUBLE, courier_id VARCHAR(50), cour_name VARCHAR(100), client_id INT, remarks VARCHAR(255),
  handling_instruction VARCHAR(255), trans_id BIGINT, route_dest_id INT, route_destination VARCHAR(100), heavy INT,
  chk_bh TINYINT(1) DEFAULT 0, special_instruction VARCHAR(255), van_no INT, branch_id INT NOT NULL, station_id INT,
  transit_type VARCHAR(20), bag_division VARCHAR(20), bag_no VARCHAR(50), mbag VARCHAR(50), pbag VARCHAR(50),
  bag_type VARCHAR(20), bag_seal VARCHAR(50), bag_origin_id INT, bag_dest_id INT, user_id INT, is_deleted INT DEFAULT 0,
  is_print INT DEFAULT 0, activity DATETIME, lut DOUBLE, screen_id INT, sync TINYINT(1) DEFAULT 0);
CREATE TABLE oms_leopards.dispatch_details_log LIKE oms_leopards.dispatch_details;

CREATE TABLE oms_leopards.dispatch_bag (
  mbag VARCHAR(50), item_no VARCHAR(50) NOT NULL, short_no DOUBLE, item_type VARCHAR(20), dispatch_date DATE,
  dispatch_time VARCHAR(20), branch_id INT NOT NULL, weight DECIMAL(12,2), pcs INT, vol_weight DECIMAL(12,2),
  bag_origin_id INT, bag_dest_id INT, origin_id INT, dest_id INT, bag_seal VARCHAR(50), status VARCHAR(20),
  transit_type VARCHAR(20), bag_division VARCHAR(20), van_no INT, trans_id BIGINT, is_print INT DEFAULT 0, user_id INT,
  is_deleted INT DEFAULT 0, handling_instruction VARCHAR(255), special_instruction VARCHAR(255),
  sync TINYINT(1) DEFAULT 0, activity DATETIME, lut DOUBLE, route_dest_id INT, mbag_weight DECIMAL(12,2), screen_id INT);
CREATE TABLE oms_leopards.dispatch_bag_log LIKE oms_leopards.dispatch_bag;

CREATE TABLE oms_leopards.dispatch_van_loading (
  van_no INT, item VARCHAR(50) NOT NULL, short_no DOUBLE, weight DOUBLE, pcs INT, remarks VARCHAR(255),
  dispatch_date DATE, dispatch_time VARCHAR(20), trans_id BIGINT, route_dest_id INT, mbag_weight DOUBLE,
  branch_id INT NOT NULL, item_origin_id INT, route_destination VARCHAR(100), item_destination_id INT,
  item_destination VARCHAR(100), bag_serial VARCHAR(50), courier_id INT, sync TINYINT(1) DEFAULT 0,
  is_deleted TINYINT(1) DEFAULT 0, created_by INT, created_date DATETIME, modified_by INT, modified_date DATETIME,
  activity DATETIME, lut DOUBLE, screen_id INT, trans_id_from BIGINT, is_extra INT DEFAULT 0, status VARCHAR(20));
CREATE TABLE oms_leopards.dispatch_van_loading_log LIKE oms_leopards.dispatch_van_loading;

CREATE TABLE oms_leopards.gatepass_in_out (
  trans_id BIGINT, van_no INT, route_id INT, time_in DATETIME, time_out DATETIME, branch_id INT, seal_no VARCHAR(50),
  status VARCHAR(20), checkin_remarks VARCHAR(255), checkout_remarks VARCHAR(255), user_id INT, create_date DATETIME,
  activity DATETIME, sync TINYINT(1) DEFAULT 0, lut DOUBLE);

CREATE TABLE oms_leopards.van_arrival (
  item_no VARCHAR(50), item_type INT, arrival_date DATE, arrival_time VARCHAR(20), branch_id INT, pcs INT,
  status VARCHAR(20), weight DOUBLE, vol_weight DOUBLE, origin_id INT, origin VARCHAR(100), dest_id INT,
  destination VARCHAR(100), handling_instruction VARCHAR(255), special_instruction VARCHAR(255), bag_no VARCHAR(50),
  bag_seal VARCHAR(50), bag_type VARCHAR(20), mbag_weight DOUBLE, transit_type VARCHAR(20), bag_division VARCHAR(20),
  van_no INT, trans_id BIGINT, route_dest_id INT, is_print INT DEFAULT 0, is_extra INT DEFAULT 0,
  is_none_ngp INT DEFAULT 0, user_id INT, sync INT DEFAULT 0, is_deleted INT DEFAULT 0, activity DATETIME, lut DOUBLE,
  is_none_gp TINYINT(1) DEFAULT 0, update_to_local TINYINT(1) DEFAULT 0);
CREATE TABLE oms_leopards.van_arrival_log LIKE oms_leopards.van_arrival;

CREATE TABLE oms_leopards.arrival_details (
  cn_number VARCHAR(50), short_cn INT, item_no VARCHAR(50), item_type VARCHAR(20), category VARCHAR(50),
  book_type_id INT, origin_id INT, origin VARCHAR(100), origin_short_name VARCHAR(20), dest_id INT,
  destination VARCHAR(100), dest_short_name VARCHAR(20), status VARCHAR(20), arrival_date DATE,
  arrival_time VARCHAR(20), weight DECIMAL(12,2), vol_weight DECIMAL(12,2), pcs INT, amount DOUBLE,
  courier_id VARCHAR(50), cour_name VARCHAR(100), client_id INT, remarks VARCHAR(255), handling_instruction VARCHAR(255),
  trans_id BIGINT, route_dest_id INT, route_destination VARCHAR(100), heavy INT, chk_bh TINYINT(1) DEFAULT 0,
  special_instruction VARCHAR(255), van_no INT, branch_id INT, station_id INT, transit_type VARCHAR(20),
  bag_division VARCHAR(20), bag_no VARCHAR(50), mbag VARCHAR(50), pbag VARCHAR(50), bag_type VARCHAR(20),
  bag_seal VARCHAR(50), bag_origin_id INT, bag_origin VARCHAR(100), bag_short_origin VARCHAR(20), bag_dest_id INT,
  bag_short_dest VARCHAR(20), bag_destination VARCHAR(100), mbag_weight DOUBLE, user_id INT, is_deleted INT DEFAULT 0,
  is_print INT DEFAULT 0, is_arrived INT DEFAULT 0, is_extra INT DEFAULT 0, activity DATETIME, sync TINYINT(1) DEFAULT 0);
CREATE TABLE oms_leopards.arrival_details_log LIKE oms_leopards.arrival_details;
CREATE TABLE oms_leopards.arrival_bag LIKE oms_leopards.arrival_details;
CREATE TABLE oms_leopards.arrival_bag_log LIKE oms_leopards.arrival_details;

CREATE TABLE oms_leopards.courier_receive (
  cn_number VARCHAR(50), cn_ref VARCHAR(50), receive_type_id INT, book_type_id INT, receive_date DATE,
  receive_time VARCHAR(20), pcs INT, length VARCHAR(20), width VARCHAR(20), height VARCHAR(20), weight DOUBLE,
  vol_weight DOUBLE, status VARCHAR(20), route_id VARCHAR(20), route_name VARCHAR(100), van_no VARCHAR(20),
  van_name VARCHAR(100), courier_id INT, cour_code VARCHAR(50), cour_name VARCHAR(100), client_id INT,
  client_name VARCHAR(100), origin_id INT, origin VARCHAR(100), origin_short_name VARCHAR(20), dest_id INT,
  dest_short_name VARCHAR(20), destination VARCHAR(100), amount VARCHAR(20), branch_id INT, station_id INT,
  station_short_name VARCHAR(20), station VARCHAR(100), flyer_no VARCHAR(50), ref_no VARCHAR(50),
  chk_bh TINYINT(1) DEFAULT 0, chk_cnic TINYINT(1) DEFAULT 0, special_instruction VARCHAR(255),
  handling_instruction VARCHAR(255), remarks VARCHAR(255), mail_no INT, user_id INT, cod_barcode VARCHAR(50),
  short_cn VARCHAR(20), is_delete TINYINT(1) DEFAULT 0, sync TINYINT(1) DEFAULT 0, activity DATETIME, lut DOUBLE,
  screen_id INT);
CREATE TABLE oms_leopards.courier_receive_log LIKE oms_leopards.courier_receive;

CREATE TABLE oms_leopards.weight_dimension (
  cn_number VARCHAR(50), pcs INT, length INT, width INT, hight INT, vol_weight DOUBLE, status VARCHAR(20),
  branch_id INT, activity_date DATE, activity_time VARCHAR(20), is_deleted TINYINT(1) DEFAULT 0,
  sync TINYINT(1) DEFAULT 0);

-- Downloads.
CREATE TABLE oms_leopards.branch (
  branch_id INT NOT NULL PRIMARY KEY, branch_name VARCHAR(100), branch_code VARCHAR(20), province VARCHAR(50),
  zone VARCHAR(50), region VARCHAR(50), area VARCHAR(50), billing_station VARCHAR(100), billing_branch_id INT,
  billing_code VARCHAR(20), branch_type VARCHAR(20), branch VARCHAR(100), branch_pbag VARCHAR(50),
  p_transit_type VARCHAR(20), branch_mbag VARCHAR(50), m_transit_type VARCHAR(20), barcode VARCHAR(10), lut DOUBLE,
  is_deleted TINYINT(1) DEFAULT 0, local_ip VARCHAR(50));

CREATE TABLE oms_leopards.city (
  city_id INT NOT NULL PRIMARY KEY, city_name VARCHAR(100), city_short_name VARCHAR(20), province VARCHAR(50),
  zone VARCHAR(50), city_id_pbag INT, p_transit_type VARCHAR(20), city_id_mbag INT, m_transit_type VARCHAR(20),
  barcode VARCHAR(10), city_type VARCHAR(20), city_id_mix INT, m_mix_type VARCHAR(20), lut DOUBLE,
  is_deleted TINYINT(1) DEFAULT 0);

CREATE TABLE oms_leopards.book_courier (
  cn_number VARCHAR(50) NOT NULL PRIMARY KEY, book_type_id INT, book_type_code VARCHAR(20), book_type_old VARCHAR(20),
  book_for_id INT, issue_date DATE, issue_time VARCHAR(20), origin_id INT, status VARCHAR(10), courier_id INT,
  user_id INT, remarks VARCHAR(255), branch_id INT, cour_code VARCHAR(50), lut DOUBLE);

CREATE TABLE oms_leopards.oms_users (
  user_id INT NOT NULL PRIMARY KEY, user_type INT, user_name VARCHAR(100), user_email VARCHAR(100),
  user_password VARCHAR(255), role_id INT, is_login INT, is_active TINYINT(1), default_city_id INT,
  other_city_ids VARCHAR(255), created_by INT, created_date DATETIME, modified_by INT, modified_date DATETIME, lut DOUBLE);

CREATE TABLE oms_leopards.courier (
  courier_id INT NOT NULL PRIMARY KEY, cour_code VARCHAR(50), cour_name VARCHAR(100), cour_address VARCHAR(255),
  mobile_1 VARCHAR(20), mobile_2 VARCHAR(20), emp_no VARCHAR(20), cour_type_id INT, branch_id INT, status VARCHAR(20),
  user_id INT, lut DOUBLE, is_deleted TINYINT(1) DEFAULT 0);

CREATE TABLE oms_leopards.van (
  van_no INT NOT NULL PRIMARY KEY, van_name VARCHAR(100), reg_no VARCHAR(50), van_model INT, van_type VARCHAR(50),
  branch_id INT, user_id INT, created_date DATETIME, is_deleted TINYINT(1) DEFAULT 0, lut DOUBLE);

CREATE TABLE oms_leopards.route_head (
  route_id INT NOT NULL PRIMARY KEY, route_code VARCHAR(50), route_desc VARCHAR(255), route_mode VARCHAR(20),
  route_origin_id INT, route_dest_id INT, route_order INT, route_state INT, route_type INT, lut DOUBLE,
  is_deleted TINYINT(1) DEFAULT 0);

CREATE TABLE oms_leopards.route_details (
  route_id INT NOT NULL, route_ord INT, stop_over_loc_id INT NOT NULL, stop_over_type VARCHAR(20),
  PRIMARY KEY (route_id, stop_over_loc_id));

CREATE TABLE oms_leopards.oms_nav_pincode (
  pin_date DATE NOT NULL, branch_id INT NOT NULL, encrypted_code VARCHAR(255), lut DOUBLE,
  PRIMARY KEY (pin_date, branch_id));

CREATE TABLE oms_leopards.special_instructions (
  id INT NOT NULL PRIMARY KEY, name VARCHAR(255), short_code VARCHAR(20), is_deleted INT DEFAULT 0, lut DOUBLE);

CREATE TABLE oms_leopards.eship_transaction_booking (
  booking_id BIGINT NOT NULL PRIMARY KEY, CN_NUMBER VARCHAR(50), Reference_No VARCHAR(50), booking_date DATETIME,
  master_product VARCHAR(50), product_id INT, servcie_id INT, DetailEmailNotifyId INT, payment_id INT,
  client_id VARCHAR(10), origin_country_id INT, origin_city_id INT, destination_country_id INT,
  destination_city_id INT, pcs DOUBLE, weight DOUBLE, packet_contents VARCHAR(255), shipper_address_type INT,
  shipper_name VARCHAR(100), shipper_company VARCHAR(100), shipper_address1 VARCHAR(255),
  shipper_address2 VARCHAR(255), shipper_address3 VARCHAR(255), shipper_sim_carrier INT, shipper_cell VARCHAR(20),
  shipper_province BIGINT, shipper_phone VARCHAR(20), shipper_cnic VARCHAR(20), shipper_email_address VARCHAR(100),
  consignee_address_type INT, consignee_name VARCHAR(100), consignee_company VARCHAR(100),
  consignee_address1 VARCHAR(255), consignee_address2 VARCHAR(255), consignee_address3 VARCHAR(255),
  consignee_sim_carrier INT, consignee_cell VARCHAR(20), consignee_phone VARCHAR(20), consignee_province INT,
  consignee_postalcode INT, consignee_cnic VARCHAR(20), consignee_email_address VARCHAR(100), base_rate DOUBLE,
  service_charges DOUBLE, vas_charges DOUBLE, raf_charges DOUBLE, other_charges DOUBLE, mtd_charges DOUBLE,
  partner_amount DOUBLE, partner_comission DOUBLE, declare_value DOUBLE, premimum_amount DOUBLE, insured_items INT,
  fuel_charges DOUBLE, gst_amount DOUBLE, discount_type DOUBLE, discount_percent DOUBLE, discount_amount DOUBLE,
  mtd_date VARCHAR(20), mtd_time_slot VARCHAR(20), user_id INT, booking_route INT, create_date DATETIME,
  latitude VARCHAR(20), longitude VARCHAR(20), lut DOUBLE);

CREATE TABLE oms_leopards.lss_transaction_vol_weight (
  record_id BIGINT NOT NULL PRIMARY KEY, CN_NUMBER VARCHAR(50), ship_length DOUBLE, ship_width DOUBLE,
  ship_height DOUBLE, ship_content VARCHAR(255), created_by INT, date_created DATETIME, is_delete TINYINT(1),
  lut DOUBLE, transmission_flag TINYINT(1), ship_vol_weight DOUBLE, ship_measure_weight DOUBLE, pcs INT);

-- Online copies of the dispatch tables, keyed by their item and branch.
CREATE TABLE oms_leopards_online.dispatch_gatepass LIKE oms_leopards.dispatch_gatepass;
CREATE TABLE oms_leopards_online.dispatch_details LIKE oms_leopards.dispatch_details;
ALTER TABLE oms_leopards_online.dispatch_details ADD PRIMARY KEY (item_no, branch_id);
CREATE TABLE oms_leopards_online.dispatch_bag LIKE oms_leopards.dispatch_bag;
ALTER TABLE oms_leopards_online.dispatch_bag ADD PRIMARY KEY (item_no, branch_id);
CREATE TABLE oms_leopards_online.dispatch_van_loading LIKE oms_leopards.dispatch_van_loading;
ALTER TABLE oms_leopards_online.dispatch_van_loading ADD PRIMARY KEY (item, branch_id);

CREATE TABLE elrolia.cod_ranges (
  start_cn VARCHAR(20) NOT NULL, end_cn VARCHAR(20) NOT NULL, station_id VARCHAR(10) NOT NULL, lut DOUBLE);
CREATE TABLE elrolia.lanterio_ranges LIKE elrolia.cod_ranges;

CREATE TABLE elrolia.book_dispatch (
  cn_number VARCHAR(50) NOT NULL PRIMARY KEY, issue_date DATE, book_type_code VARCHAR(20), origon_city_id VARCHAR(10),
  status_code VARCHAR(10), book_date DATE, book_time VARCHAR(20), cour_id VARCHAR(50), user_id VARCHAR(10),
  cour_name VARCHAR(100), station_id VARCHAR(10));

CREATE TABLE elrolia.oms_shipper_advice (
  id INT NOT NULL PRIMARY KEY, cn_number VARCHAR(50), origin_id VARCHAR(10), courier_id VARCHAR(20), cour_date DATE,
  cour_time VARCHAR(20), dest_id VARCHAR(10), product VARCHAR(50), status VARCHAR(20), reason VARCHAR(255),
  client_id VARCHAR(20), shipper_name VARCHAR(100), shipper_mobile VARCHAR(20), shipper_address VARCHAR(255),
  consignee_name VARCHAR(100), consignee_mobile VARCHAR(20), consignee_address VARCHAR(255),
  shipper_advice_status VARCHAR(50), shipper_remarks VARCHAR(255), order_id VARCHAR(50), created_date DATE,
  created_time VARCHAR(20), modified_date DATE, remarks VARCHAR(255), delete_type VARCHAR(5),
  attempt_counter VARCHAR(5), user_id VARCHAR(10), station_id VARCHAR(10), activity DATETIME, last_updated_on DATETIME);

CREATE TABLE elrolia.rms_cod_booking_dropship (
  id BIGINT NOT NULL PRIMARY KEY, booked_packet_cn VARCHAR(50), created_date DATETIME, created_time VARCHAR(20),
  consignment_name_eng VARCHAR(100), consignment_phone VARCHAR(20), consignment_address VARCHAR(255),
  shipment_name_eng VARCHAR(100), shipment_phone VARCHAR(20), shipment_address VARCHAR(255),
  booked_packet_collect_amount DOUBLE, booked_packet_date DATETIME, destination_city_id VARCHAR(10),
  company_id VARCHAR(20), booked_packet_order_id VARCHAR(50), origin_city_id VARCHAR(10), booked_packet_status INT,
  booked_packet_weight DOUBLE, booked_packet_no_piece INT, shipment_type_id INT, ec_number VARCHAR(50),
  staff_id VARCHAR(20), express_city_id VARCHAR(10), special_instruction VARCHAR(255),
  transmission_status VARCHAR(20), transmission_date DATETIME);

CREATE TABLE lcs.arival (cn_number VARCHAR(50), shart_cn VARCHAR(20), activity_date DATE, status VARCHAR(10));

CREATE TABLE lcs.cod_download (
  cn_number VARCHAR(50) NOT NULL PRIMARY KEY, consignment_name VARCHAR(100), consignment_phone VARCHAR(50),
  consignment_address VARCHAR(255), shipment_name VARCHAR(100), shipment_phone VARCHAR(50),
  shipment_address VARCHAR(255), collect_amount DECIMAL(12,2), book_date DATE, dest_city_id INT,
  return_location VARCHAR(100), return_address VARCHAR(255), client_id VARCHAR(20), booked_packet_id BIGINT,
  company_id VARCHAR(20), vender_flg TINYINT(1), order_id VARCHAR(20), origin_city_id INT);

-- The COD ranges that CommonRepository.SaveRanges writes, read by CODRepository.GetArrivalData.
CREATE VIEW lcs.cod_ranges AS SELECT * FROM elrolia.cod_ranges;
