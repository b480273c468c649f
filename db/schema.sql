-- Tables of the manufacturer part catalog (PRTMFGCT, PRTMFGXR) and of the modules it reads
-- (parts, vendors, manufacturers, vendor catalog), and the search views named after their entity.
create table PRTCATLG (PRTNO varchar(30) primary key, DESCR varchar(100), DELETED smallint not null default 0);
create table VENDMAST (VENDCODE varchar(10) primary key, VENDNAME varchar(60));
create table MFGMAST (MFGCODE varchar(10) primary key, MFGNAME varchar(60));
create table VENDCATL (VCKEY serial primary key, PRTNO varchar(30) not null, VENDCODE varchar(10) not null references VENDMAST,
	VENDPRTNO varchar(30) not null, DESCR varchar(100), DELETED smallint not null default 0);
create table PRTMFGCT (MFGCTKEY serial primary key, PRTNO varchar(30) not null, MFGPRTNO varchar(30) not null, DESCR varchar(100),
	MFGCODE varchar(10), WARRPER varchar(30), WARRCMT varchar(255), CMTS text, DELETED smallint not null default 0,
	ADDBY varchar(30), ADDDT timestamp not null default now(), unique (MFGPRTNO, DELETED));
create table PRTMFGXR (XRKEY serial primary key, MFGCTKEY int not null references PRTMFGCT, VCKEY int not null references VENDCATL,
	ADDBY varchar(30), ADDDT timestamp not null default now());

create view ManufacturerCatalog as select m.MFGCTKEY "ManufacturerCatalogKey", m.PRTNO "Part.PartNumber", m.MFGPRTNO "ManufacturerPartNumber",
	m.DESCR "Description", m.MFGCODE "Manufacturer", m.DELETED "IsDeleted",
	(select string_agg(v.VENDCODE, ', ' order by x.XRKEY) from PRTMFGXR x join VENDCATL v on v.VCKEY = x.VCKEY where x.MFGCTKEY = m.MFGCTKEY) "Vendors",
	(select string_agg(v.DESCR, ', ' order by x.XRKEY) from PRTMFGXR x join VENDCATL v on v.VCKEY = x.VCKEY where x.MFGCTKEY = m.MFGCTKEY) "VendorPartDescriptions"
	from PRTMFGCT m;
create view VendorCatalog as select VCKEY "VendorCatalogKey", VENDPRTNO "VendorPartNumber", VENDCODE "Vendor.Code", DESCR "Description",
	PRTNO "Part.PartNumber", DELETED "IsDeleted" from VENDCATL;
create view Part as select PRTNO "PartNumber", DESCR "Description" from PRTCATLG where DELETED = 0;
create view Manufacturer as select MFGCODE "Code", MFGNAME "Name" from MFGMAST;
create view Vendor as select VENDCODE "Code", VENDNAME "Name" from VENDMAST;
