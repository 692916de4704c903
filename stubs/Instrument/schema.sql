-- Stand-in for the instrument's database `methodsampleresult` (the MySQL/MariaDB server on the
-- ashing instrument, and the same tables inside its SQLite backup file *_analyses.dat).
-- Tables and columns are the ones the program reads or writes (src/Module, src/Tools, src/LiveWatch.cs).
-- Plain SQL that both MariaDB and SQLite accept. Integers come back as Int32/Int64 (the program
-- widens Int32 to Int64), DOUBLE as Double, VARCHAR/TEXT as String.
-- Times are Unix seconds; measurementTime is seconds since the analysis start.

-- One weighing (or a temperature-only log line: position 0 with net NULL) of a finished analysis.
-- position 0 = reference "R". The row at measurementTime 0 of each position is the initial
-- weighing; it belongs to step 1 (the program treats it as step 0). autostop: 0 none,
-- 1 reached, 2 deactivated. Rows are kept in time order (no key), reference row first per cycle.
CREATE TABLE measurement (
  measurementId VARCHAR(64) NOT NULL,
  position INTEGER NOT NULL,
  step INTEGER NOT NULL,
  measurementTime BIGINT NOT NULL,
  temp INTEGER NOT NULL,
  net DOUBLE,
  autostop INTEGER NOT NULL DEFAULT 0,
  gasflow DOUBLE,
  gastype VARCHAR(8)
);

-- The same for the analysis that is running now (live watch).
CREATE TABLE measurementtemp (
  measurementId VARCHAR(64) NOT NULL,
  position INTEGER NOT NULL,
  step INTEGER NOT NULL,
  measurementTime BIGINT NOT NULL,
  temp INTEGER NOT NULL,
  net DOUBLE,
  autostop INTEGER NOT NULL DEFAULT 0,
  gasflow DOUBLE,
  gastype VARCHAR(8)
);

-- weighingInMode: intern, reuse (reusedAnalysisname, checkweigherIgnor) or extern
-- (additionalweighingininfo, plausibilityCheck). prepashId holds three ids "a;b;c".
CREATE TABLE measurementinformation (
  measurementId VARCHAR(64) NOT NULL PRIMARY KEY,
  measurementName VARCHAR(255) NOT NULL,
  methodId VARCHAR(64) NOT NULL,
  samplelistId VARCHAR(255) NOT NULL,
  startDate BIGINT NOT NULL,
  endDate BIGINT NOT NULL DEFAULT 0,
  daylightSavingTime INTEGER NOT NULL DEFAULT 0,
  user VARCHAR(64),
  weighingInMode VARCHAR(16) NOT NULL,
  reusedAnalysisname VARCHAR(255),
  checkweigherIgnor INTEGER NOT NULL DEFAULT 0,
  plausibilityCheck INTEGER NOT NULL DEFAULT 0,
  prepashId VARCHAR(255) NOT NULL,
  prepashType VARCHAR(64),
  prepashSerialnr INTEGER NOT NULL,
  prepashSoftware VARCHAR(32),
  balanceModel VARCHAR(64),
  balanceSerialnr BIGINT,
  balanceSoftware VARCHAR(32),
  tempAdjustTime BIGINT NOT NULL DEFAULT 0,
  tempAdjustUser VARCHAR(64),
  balanceAdjustTime BIGINT NOT NULL DEFAULT 0,
  balanceAdjustUser VARCHAR(64)
);

-- methodTyp: standard, coal, temperature, glow. tolerance: percent or weight (checkweigher).
CREATE TABLE methodinformation (
  methodId VARCHAR(64) NOT NULL PRIMARY KEY,
  methodName VARCHAR(255) NOT NULL,
  author VARCHAR(64) NOT NULL,
  creationDate BIGINT NOT NULL,
  methodTyp VARCHAR(16) NOT NULL,
  status INTEGER NOT NULL,
  checkweigher INTEGER NOT NULL DEFAULT 0,
  tolerance VARCHAR(16),
  nominalValue DOUBLE,
  percentMax DOUBLE,
  weighingMax DOUBLE,
  weighingMin DOUBLE,
  exhaustionStartTemperature INTEGER,
  openingTemperature INTEGER,
  closingTemperature INTEGER,
  acousticSignal INTEGER NOT NULL DEFAULT 0,
  coolingTime INTEGER NOT NULL DEFAULT 0,
  moistureSteps INTEGER NOT NULL DEFAULT 0
);

-- One method step: ramp to temperature in time [min], then hold. stepTyp 0 for plain methods,
-- 1..7 for coal (moisture 1/2, volatile tare, volatile 1/2, ash 1/2). stop 1/2 = interruption
-- after the step. result 1 = the step defines a result (resultUnit percent/permill/g,
-- resultCalculationMode loss/residue/rest/free, resultBase initial or W1..W15 or drymass/volatile/ash).
CREATE TABLE step (
  methodId VARCHAR(64) NOT NULL,
  stepNr INTEGER NOT NULL,
  stepTyp INTEGER NOT NULL DEFAULT 0,
  temperature INTEGER NOT NULL,
  time INTEGER NOT NULL,
  stop INTEGER NOT NULL DEFAULT 0,
  coverOpenAt INTEGER,
  individualOpeningTemperaturForStop INTEGER NOT NULL DEFAULT 0,
  manuallyCoverOpen INTEGER NOT NULL DEFAULT 0,
  autostop INTEGER NOT NULL DEFAULT 0,
  autostopTime INTEGER,
  autoStopWeightUnit VARCHAR(16),
  autostopWeight DOUBLE,
  autostopPercent DOUBLE,
  gas INTEGER NOT NULL DEFAULT 0,
  gasTyp VARCHAR(8),
  gasFlow DOUBLE,
  scrubber INTEGER NOT NULL DEFAULT 0,
  result INTEGER NOT NULL DEFAULT 0,
  resultName VARCHAR(255) NOT NULL DEFAULT '',
  resultUnit VARCHAR(16) NOT NULL DEFAULT '',
  resultCalculationMode VARCHAR(16) NOT NULL DEFAULT '',
  resultBase VARCHAR(16) NOT NULL DEFAULT '',
  resultCalculation VARCHAR(255) NOT NULL DEFAULT '',
  stepTypName VARCHAR(32) NOT NULL DEFAULT '',
  PRIMARY KEY (methodId, stepNr)
);

-- As the program itself creates them for a sample list file (SamplelistExport.cs).
CREATE TABLE samplelistinformation (
  samplelistId VARCHAR(255) PRIMARY KEY,
  macAddress TEXT,
  samplelistName TEXT,
  creationDate INTEGER,
  author TEXT,
  status INTEGER,
  protected INTEGER DEFAULT 0
);

CREATE TABLE samplelist (
  samplelistId VARCHAR(255),
  position INTEGER,
  name TEXT,
  id TEXT,
  cluster TEXT,
  PRIMARY KEY (samplelistId, position),
  FOREIGN KEY (samplelistId) REFERENCES samplelistinformation (samplelistId) ON DELETE CASCADE
);

-- analysisState as flags (8 = running), timestamp = the instrument program's last heartbeat,
-- coverState 0 closed / 1 middle / 2 open, temperature [degC], user = logged-in instrument user.
CREATE TABLE state (
  analysisState INTEGER NOT NULL,
  timestamp BIGINT NOT NULL,
  coverState INTEGER NOT NULL,
  temperature INTEGER NOT NULL,
  user VARCHAR(64)
);

-- Weighing-in list of an analysis, one row per position (0 = reference). active 1/0,
-- checkweigher 0 = in range, 1 = out of range. tare2 = lid tare (coal), else 0.
CREATE TABLE weighinginlist (
  measurementId VARCHAR(64) NOT NULL,
  position INTEGER NOT NULL,
  active INTEGER NOT NULL,
  name VARCHAR(255),
  id VARCHAR(64),
  cluster VARCHAR(64),
  net DOUBLE NOT NULL,
  tare DOUBLE NOT NULL,
  tare2 DOUBLE NOT NULL DEFAULT 0,
  checkweigher INTEGER NOT NULL DEFAULT 0,
  PRIMARY KEY (measurementId, position)
);

-- The external weighing-in list an analysis used (weighingInMode extern).
CREATE TABLE additionalweighingininfo (
  measurementId VARCHAR(64) NOT NULL PRIMARY KEY,
  externalWeighinglistId VARCHAR(64),
  name VARCHAR(255),
  author VARCHAR(64),
  creationDate BIGINT,
  balanceTyp VARCHAR(64),
  balanceSerialnumber VARCHAR(64),
  balanceSoftware VARCHAR(64),
  balanceLastAdjustment BIGINT,
  prepDataVersion VARCHAR(32)
);

-- External weighing-in lists written by the weighing tool.
CREATE TABLE externalweighinglistinformation (
  externalWeighinglistId VARCHAR(64) NOT NULL PRIMARY KEY,
  name VARCHAR(255) NOT NULL,
  methodId VARCHAR(64),
  samplelistId VARCHAR(255),
  sampleplate INTEGER,
  creationDate BIGINT,
  author VARCHAR(64),
  balanceTyp VARCHAR(64),
  balanceSerialnumber VARCHAR(64),
  balanceSoftware VARCHAR(64),
  balanceLastAdjustment BIGINT,
  prepDataVersion VARCHAR(32)
);

CREATE TABLE externalweighinglist (
  externalWeighinglistId VARCHAR(64) NOT NULL,
  position INTEGER NOT NULL,
  name VARCHAR(255),
  id VARCHAR(64),
  cluster VARCHAR(64),
  net DOUBLE,
  tare DOUBLE,
  tare2 DOUBLE,
  checkweigher INTEGER,
  PRIMARY KEY (externalWeighinglistId, position)
);

CREATE TABLE powerblackout (
  measurementId VARCHAR(64) NOT NULL,
  nr INTEGER NOT NULL,
  start BIGINT NOT NULL,
  stop BIGINT NOT NULL,
  daylightSavingTime INTEGER NOT NULL DEFAULT 0
);

-- Interruptions (step with stop): cover opened after stepNr from start to stop.
CREATE TABLE measurementstop (
  measurementId VARCHAR(64) NOT NULL,
  nr INTEGER NOT NULL,
  stepNr INTEGER NOT NULL,
  start BIGINT NOT NULL,
  stop BIGINT NOT NULL,
  daylightSavingTime INTEGER NOT NULL DEFAULT 0
);

-- Extra result definitions of an analysis (resultCalculation '' unless mode free).
CREATE TABLE additionalresults (
  measurementId VARCHAR(64) NOT NULL,
  stepNr INTEGER NOT NULL,
  resultName VARCHAR(255) NOT NULL,
  resultUnit VARCHAR(16) NOT NULL,
  resultCalculationMode VARCHAR(16) NOT NULL,
  resultBase VARCHAR(16) NOT NULL DEFAULT '',
  resultCalculation VARCHAR(255) NOT NULL DEFAULT ''
);

-- Results the instrument computed. additional: 0 step result, 1 additional result,
-- 2 coal result (stepNr of the result's step, fixed carbon under stepNr 8).
CREATE TABLE measurementresult (
  measurementId VARCHAR(64) NOT NULL,
  position INTEGER NOT NULL,
  stepNr INTEGER NOT NULL,
  additional INTEGER NOT NULL,
  resultName VARCHAR(255) NOT NULL,
  resultUnit VARCHAR(16) NOT NULL,
  result DOUBLE
);

-- Coal method: volatile correction references (in %), result definitions
-- (coalResultTyp 1 moisture, 2 volatile, 3 ash, 4 fixed carbon) and calibration.
CREATE TABLE volatilecorrection (
  methodId VARCHAR(64) NOT NULL,
  referenceName VARCHAR(255) NOT NULL,
  referenceVolatile DOUBLE,
  measuredVolatile DOUBLE
);

CREATE TABLE coalresults (
  methodId VARCHAR(64) NOT NULL,
  coalResultTyp INTEGER NOT NULL,
  resultUnit VARCHAR(16) NOT NULL,
  resultBase VARCHAR(16) NOT NULL
);

CREATE TABLE calibrationinformation (
  methodId VARCHAR(64) NOT NULL,
  creationDate BIGINT NOT NULL,
  user VARCHAR(64),
  prepashSerialnr INTEGER
);

-- Hardware settings by id (5 plate type, 7 gas, 8 fan, 63 coal).
CREATE TABLE system_hardwareinformation (
  id INTEGER NOT NULL PRIMARY KEY,
  name VARCHAR(64),
  value VARCHAR(255)
);

CREATE TABLE history_firmwareupdate (
  nr INTEGER NOT NULL PRIMARY KEY,
  updateDate BIGINT NOT NULL,
  terminalSoftwareVersion VARCHAR(32) NOT NULL
);

CREATE TABLE info (
  serialNumber INTEGER NOT NULL
);

-- nr = event code, entry = running entry number.
CREATE TABLE log_audittrail (
  nr INTEGER NOT NULL,
  entry INTEGER NOT NULL PRIMARY KEY,
  datetime VARCHAR(19) NOT NULL,
  msg TEXT NOT NULL
);

-- User settings, one row per setting id (0 display name, 1 password as the program's
-- CryptoHandler hex, 2 access level 0..3, 55 locked "true"/"false", 56 login attempts,
-- 57 password start time); user_global_user holds the global ones (17 password expiry in days
-- or "endless", 18 login attempts, 25 password required "true"/"false").
CREATE TABLE user_global_user (
  id INTEGER NOT NULL PRIMARY KEY,
  value TEXT,
  editable INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE user_administrator_user (
  id INTEGER NOT NULL PRIMARY KEY,
  value TEXT,
  editable INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE user_user1_user (
  id INTEGER NOT NULL PRIMARY KEY,
  value TEXT,
  editable INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE user_user2_user (
  id INTEGER NOT NULL PRIMARY KEY,
  value TEXT,
  editable INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE user_user3_user (
  id INTEGER NOT NULL PRIMARY KEY,
  value TEXT,
  editable INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE user_user4_user (
  id INTEGER NOT NULL PRIMARY KEY,
  value TEXT,
  editable INTEGER NOT NULL DEFAULT 1
);
