-- Sample rows of the modules that are not here: parts, vendors, manufacturers and vendor catalog.
insert into PRTCATLG (PRTNO, DESCR) values ('P-100', 'Hex bolt M8'), ('P-200', 'Bearing 6204'), ('P-300', 'V-belt A42');
insert into VENDMAST values ('ACME', 'Acme Supply'), ('BOLTCO', 'Bolt Company'), ('GLOBAL', 'Global Parts');
insert into MFGMAST values ('SKF', 'SKF Group'), ('BOSCH', 'Robert Bosch'), ('GATES', 'Gates Corporation');
insert into VENDCATL (PRTNO, VENDCODE, VENDPRTNO, DESCR, DELETED) values
	('P-100', 'ACME', 'AC-8100', 'Acme hex bolt M8', 0),
	('P-100', 'BOLTCO', 'BC-M8', 'Boltco bolt M8 zinc', 0),
	('P-100', 'GLOBAL', 'GP-OLD8', 'Global bolt M8 (withdrawn)', 1),
	('P-200', 'GLOBAL', 'GP-6204', 'Global bearing 6204', 0),
	('P-300', 'ACME', 'AC-A42', 'Acme belt A42', 0);
