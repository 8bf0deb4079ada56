using System;
using System.Collections.Generic;

namespace DBHandler
{
    /// <summary>
    /// A part (a row of Parts) with the variables measured on it.
    /// </summary>
    public class Part
    {
        public int Part_ID { get; set; }
        public string Part_Name { get; set; }
        public string Part_Revision { get; set; }

        private List<Variable> _variables = new List<Variable>();
        public List<Variable> Variables
        {
            get { return _variables; }
        }
    }

    /// <summary>
    /// One measured characteristic of a part: a dimension on one axis with its nominal and tolerances.
    /// </summary>
    public class Variable
    {
        public int Variable_ID { get; set; }
        public Part Part { get; set; }
        public string Variable_Name { get; set; }
        public string Variable_Axis { get; set; }
        public double? Nominal { get; set; }
        public double? Plus_Tol { get; set; }
        public double? Minus_Tol { get; set; }
    }

    /// <summary>
    /// One measurement run of a part: its time, serial number, measured values and trace fields.
    /// </summary>
    public class Transaction
    {
        public int Transaction_ID { get; set; }
        public Part Part { get; set; }
        public DateTime Transaction_Time { get; set; }
        public string Serial_Number { get; set; }

        private List<TransactionValue> _values = new List<TransactionValue>();
        public List<TransactionValue> Values
        {
            get { return _values; }
        }

        private List<TraceField> _traceFields = new List<TraceField>();
        public List<TraceField> TraceFields
        {
            get { return _traceFields; }
        }
    }

    /// <summary>
    /// The value measured for one variable in one transaction.
    /// </summary>
    public class TransactionValue
    {
        public Variable Variable { get; set; }
        public double? Measured { get; set; }
    }

    /// <summary>
    /// A named value recorded with a transaction (operator, batch, ...).
    /// </summary>
    public class TraceField
    {
        public string TraceField_Name { get; set; }
        public string TraceField_Value { get; set; }
    }
}
