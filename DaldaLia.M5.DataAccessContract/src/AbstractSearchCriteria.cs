using System.Collections.Generic;
using DaldaLia.M5.BusinessObjects;

namespace DaldaLia.M5.DataAccessContract
{
    /// <summary>
    /// A search for admin bin candidates, chosen on the command line by its flag ("-flag=key:value,...").
    /// </summary>
    public abstract class AbstractSearchCriteria
    {
        public IDictionary<string, string> Parameters { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The data access object that runs the search.
        /// </summary>
        public object DataAccess { get; private set; }

        public IRaSystemConnection Connection { get; private set; }

        public void AddDataAccess(IRaSystemConnection connection, object dataAccess)
        {
            Connection = connection;
            DataAccess = dataAccess;
        }

        public abstract List<AdminItem> Execute();

        public abstract string GetFlag();

        public abstract string GetDescription();
    }
}
