using System.Data;

namespace MODEL
{
    public class DataSet_MeetClearing_Sum : DataSet
    {
        public DataSet_MeetClearing_Sum()
        {
            Tables.Add(new TypedDataTable("T_MeetClearing_Sum"));
        }

        public TypedDataTable T_MeetClearing_Sum
        {
            get { return Tables["T_MeetClearing_Sum"] as TypedDataTable; }
        }
    }
}
