-- The Northwind data that the demos read and write.
CREATE TABLE Employees
(
  EmployeeID serial PRIMARY KEY,
  FirstName text NOT NULL,
  LastName text NOT NULL
);

INSERT INTO Employees(FirstName, LastName) VALUES
  ('Nancy', 'Davolio'),
  ('Andrew', 'Fuller'),
  ('Janet', 'Leverling');

CREATE FUNCTION Prc_GetEmployeeById(id integer) RETURNS SETOF Employees
  AS 'SELECT * FROM Employees WHERE EmployeeID = id' LANGUAGE sql;

-- Jet's + on two texts joins them, and gives NULL when either is NULL.
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
