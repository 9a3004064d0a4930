using System;
using System.Data;
using Microsoft.Win32;

namespace RemoteConfigurationAccessService
{
    /// <summary>
    /// Typed DataSet carrying a registry branch between the configuration service and its clients:
    /// RegKey (keys with their full name and parent key), RegValue (values of a key) and Options
    /// (what the service restarts after writing). Only the members the service uses.
    /// </summary>
    public class RegistryTree : DataSet
    {
        private const string RelationRegKeyRegKey = "RegKey_RegKey";
        private const string RelationRegKeyRegValue = "RegKey_RegValue";

        public RegistryTree()
        {
            DataSetName = "RegistryTree";
            Tables.Add(new RegKeyDataTable());
            Tables.Add(new RegValueDataTable());
            Tables.Add(new OptionsDataTable());
            Relations.Add(RelationRegKeyRegKey, RegKey.IdColumn, RegKey.ParentColumn);
            Relations.Add(RelationRegKeyRegValue, RegKey.IdColumn, RegValue.KeyColumn);
        }

        public RegKeyDataTable RegKey { get { return (RegKeyDataTable)Tables["RegKey"]; } }

        public RegValueDataTable RegValue { get { return (RegValueDataTable)Tables["RegValue"]; } }

        public OptionsDataTable Options { get { return (OptionsDataTable)Tables["Options"]; } }

        public class RegKeyDataTable : DataTable
        {
            public RegKeyDataTable() : base("RegKey")
            {
                DataColumn id = Columns.Add("Id", typeof(int));
                id.AutoIncrement = true;
                id.AllowDBNull = false;
                Columns.Add("Name", typeof(string));
                Columns.Add("Parent", typeof(int));
                PrimaryKey = new DataColumn[] { id };
            }

            public DataColumn IdColumn { get { return Columns["Id"]; } }

            public DataColumn ParentColumn { get { return Columns["Parent"]; } }

            public RegKeyRow AddRegKeyRow(string name, RegKeyRow parent)
            {
                RegKeyRow row = (RegKeyRow)NewRow();
                row["Name"] = name;
                row["Parent"] = parent != null ? parent["Id"] : DBNull.Value;
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType() { return typeof(RegKeyRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RegKeyRow(builder); }
        }

        public class RegValueDataTable : DataTable
        {
            public RegValueDataTable() : base("RegValue")
            {
                Columns.Add("Key", typeof(int));
                Columns.Add("Value", typeof(object));
                Columns.Add("Kind", typeof(RegistryValueKind));
                Columns.Add("Name", typeof(string));
            }

            public DataColumn KeyColumn { get { return Columns["Key"]; } }

            public RegValueRow AddRegValueRow(RegKeyRow key, object value, RegistryValueKind kind, string name)
            {
                RegValueRow row = (RegValueRow)NewRow();
                row["Key"] = key["Id"];
                row["Value"] = value;
                row["Kind"] = kind;
                row["Name"] = name;
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType() { return typeof(RegValueRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RegValueRow(builder); }
        }

        public class OptionsDataTable : DataTable
        {
            public OptionsDataTable() : base("Options")
            {
                Columns.Add("RestartJobServer", typeof(bool));
                Columns.Add("ResetArchives", typeof(bool));
                Columns.Add("RestartDBServer", typeof(bool));
            }

            protected override Type GetRowType() { return typeof(OptionsRow); }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new OptionsRow(builder); }
        }

        public class RegKeyRow : DataRow
        {
            internal RegKeyRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return (string)this["Name"]; } }

            public RegKeyRow[] GetRegKeyRows() { return (RegKeyRow[])GetChildRows(RelationRegKeyRegKey); }

            public RegValueRow[] GetRegValueRows() { return (RegValueRow[])GetChildRows(RelationRegKeyRegValue); }
        }

        public class RegValueRow : DataRow
        {
            internal RegValueRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return (string)this["Name"]; } }

            public object Value { get { return this["Value"]; } }

            public RegistryValueKind Kind { get { return (RegistryValueKind)this["Kind"]; } }
        }

        public class OptionsRow : DataRow
        {
            internal OptionsRow(DataRowBuilder builder) : base(builder) { }

            public bool RestartJobServer { get { return (bool)this["RestartJobServer"]; } }

            public bool ResetArchives { get { return (bool)this["ResetArchives"]; } }

            public bool RestartDBServer { get { return (bool)this["RestartDBServer"]; } }
        }
    }
}
