/*
 * Holds a query id, its type id and an employee id, which GetQuery reads.
 */
namespace IxneNia.Model.Empanel
{
    public class Query
    {
        public int queryTypeID { get; set; }
        public int queryID { get; set; }
        public string emplID { get; set; }
    }
}
