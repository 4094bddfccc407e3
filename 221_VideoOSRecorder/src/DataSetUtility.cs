using System;
using System.Collections;
using System.Data;
using System.Linq;

namespace VideoOS.Recorder
{
    internal static class DataSetUtility
    {
        /// <summary>
        /// This function will build a DataSet that contains the differences between the bool DataSets which causes the origional to be identical with the new (add new rows from new to the origional).
        /// </summary>
        /// <param name="tablenames"> The table name to change</param>
        /// <param name="newDataSet">New dataset</param>
        /// <param name="origionalDataSet">Origional dataset</param>
        /// <returns></returns>
        public static DataSet DiffGramToApplyToAddNewRowsToExistingDataSet(string[] tablenames, DataSet newDataSet, DataSet origionalDataSet)
        {
            return DataSetUtility.DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(tablenames, newDataSet, origionalDataSet, false, false, true);
        }

        /// <summary>
        /// This function will build a DataSet that contains the differences between the bool DataSets which causes the origional to be identical with the new.
        /// </summary>
        /// <param name="newDataSet">The new data set that must apply changes on the origional</param>
        /// <param name="origionalDataSet">Origional</param>
        /// <returns>The DiffDataSet</returns>
        public static DataSet DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(DataSet newDataSet, DataSet origionalDataSet)
        {
            ArrayList tablenames = new ArrayList();
            foreach (DataTable dt in origionalDataSet.Tables)
            {
                tablenames.Add(dt.TableName);
            }

            return DataSetUtility.DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet((string[])tablenames.ToArray(typeof(string)), newDataSet, origionalDataSet, true, true, true);
        }

        /// <summary>
        /// This function will build a DataSet that contains the differences between the bool DataSets which causes the origional to be identical with the new.
        /// </summary>
        /// <param name="tablenames"> The table name to change</param>
        /// <param name="newDataSet">New dataset</param>
        /// <param name="origionalDataSet">Origional dataset</param>
        /// <returns>The DiffDataSet</returns>
        /// <param name="remove">Should the origional rows be removed if they are not in the new list?</param>
        /// <param name="modify">Should the origional rows be modified if they are not in the matching row in the new list?</param>
        /// <param name="add">Should the rows from the new list be added to the original list?</param>
        private static DataSet DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(string[] tablenames, DataSet newDataSet, DataSet originalDataSet, bool remove, bool modify, bool add)
        {
            foreach (string tablename in tablenames)
            {
                DataTable originalDataTable = originalDataSet.Tables[tablename];
                DataTable newDataTable = newDataSet.Tables[originalDataTable.TableName];
                DataColumn[] dataColumns = originalDataTable.PrimaryKey;
                {
                    ArrayList delrows = new ArrayList();

                    if (dataColumns.Length > 0)
                    {
                        // build an Row array which contains the values of the primary key.
                        // used for lockup in the new DataSet
                        object[] userValues = new object[dataColumns.Length];
                        foreach (DataRow dr in originalDataTable.Rows)
                        {
                            if (dr.RowState == DataRowState.Deleted)
                            {
                                continue;
                            }

                            int j = 0;
                            foreach (DataColumn dc in dataColumns)
                            {
                                userValues[j] = dr[dc];
                                j++;
                            }

                            // Rows.Find needs a primary key on the new table with the same column
                            // order, otherwise it throws.
                            DataRow dataRow = newDataTable.Rows.Find(userValues);
                            if (dataRow == null)
                            {
                                // If row is not in the new DataSet it has been deleted.
                                if (remove)
                                {
                                    delrows.Add(dr);
                                }
                            }
                            else
                            {
                                // The row is in the new DataSet.
                                // Test and update modifications.
                                object[] tableValue = dataRow.ItemArray;
                                object[] expectedValue = dr.ItemArray;

                                // Despite its name, "equal" becomes true when a difference is
                                // found, and that is what triggers the update.
                                bool equal = false;

                                // Compare the two objects in a lengthy fashion in order to increase the performance.
                                for (int i = 0; i < expectedValue.Length; i++)
                                {
                                    // Equals is called on the new value; a null there would throw,
                                    // while DBNull compares fine.
                                    if (!tableValue[i].Equals(expectedValue[i]))
                                    {
                                        // They are not equal so far try a more thourough analysis (we are dealing with a byte[])
                                        if (tableValue[i] is byte[] && expectedValue[i] is byte[])
                                        {
                                            byte[] bTableValue = (byte[])tableValue[i];
                                            byte[] bExpectedValue = (byte[])expectedValue[i];

                                            // Byte arrays are compared by content because Equals
                                            // on arrays only compares references.
                                            if (bTableValue.Length != bExpectedValue.Length)
                                            {
                                                equal = true;
                                            }
                                            else
                                            {
                                                for (int k = 0; k < bTableValue.Length; k++)
                                                {
                                                    if (bTableValue[k] != bExpectedValue[k])
                                                    {
                                                        equal = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            equal = true;
                                        }

                                        if (equal)
                                        {
                                            break;
                                        }
                                    }
                                }

                                if (equal && modify)
                                {
                                    // Columns that are ReadOnly should not be modified.
                                    var readonlycolumns = from r in dr.Table.Columns.Cast<DataColumn>()
                                        where r.ReadOnly == true
                                        select r;

                                    // Copying the whole ItemArray would throw on read-only
                                    // columns, so those are copied column by column instead.
                                    if (readonlycolumns.Count() == 0)
                                    {
                                        dr.ItemArray = dataRow.ItemArray;
                                    }
                                    else
                                    {
                                        // Only columns that are not readonly should be copied.

                                        for (int i = 0; i < expectedValue.Length; i++)
                                        {
                                            // no matter the result of the equal variable, check each column
                                            if (!tableValue[i].Equals(expectedValue[i]))
                                            {
                                                // Check that the column is not readonly
                                                if (!readonlycolumns.Any(r => r.Ordinal == i))
                                                {
                                                    dr[i] = dataRow[i];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Remove the rows which are no longer in the new list.
                        foreach (DataRow dr in delrows)
                        {
                            // Rows are deleted only after the loop, because deleting while
                            // enumerating Rows would break the enumeration.
                            dr.Delete();
                        }

                        // Add all the new rows to the original DataSet.
                        foreach (DataRow dr in newDataTable.Rows)
                        {
                            if (dr.RowState == DataRowState.Deleted)
                            {
                                continue;
                            }

                            int j = 0;
                            foreach (DataColumn dc in dataColumns)
                            {
                                // Columns are found by name in the new table, so the key column
                                // names must match in both tables.
                                userValues[j] = dr[dc.ColumnName];
                                j++;
                            }

                            // Get the Row that is changed.

                            DataRow dataRow = originalDataTable.Rows.Find(userValues);
                            if (dataRow == null && add)
                            {
                                // New rows are added with state Added, which makes them part of
                                // GetChanges.
                                originalDataTable.Rows.Add(dr.ItemArray);
                            }
                        }
                    }
                }
            }

            // Get the Change DataSet
            return originalDataSet.GetChanges();
        }
    }
}
