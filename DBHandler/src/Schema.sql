-- The database of the suite, created by DataPageDataContext when the table Parts is missing.
-- {ID}, {TEXT} and {TIME} are replaced by the column types of the database engine.
CREATE TABLE Parts (Part_ID {ID}, Part_Name {TEXT}, Part_Revision {TEXT});
CREATE TABLE Variables (Variable_ID {ID}, Part_ID INT REFERENCES Parts (Part_ID), Variable_Name {TEXT}, Variable_Axis {TEXT}, Nominal FLOAT, Plus_Tol FLOAT, Minus_Tol FLOAT);
CREATE TABLE Transactions (Transaction_ID {ID}, Part_ID INT REFERENCES Parts (Part_ID), Transaction_Time {TIME}, Serial_Number {TEXT});
CREATE TABLE TransactionValues (Transaction_ID INT REFERENCES Transactions (Transaction_ID), Variable_ID INT REFERENCES Variables (Variable_ID), Measured FLOAT);
CREATE TABLE TraceFields (Transaction_ID INT REFERENCES Transactions (Transaction_ID), TraceField_Name {TEXT}, TraceField_Value {TEXT});
