using System.Collections.Generic;
using System.Data;

namespace ParameterTool
{
    /// <summary>
    /// Holds the observers and hands each one the text of its data point, as addTextbox shows it.
    /// </summary>
    class Subject : ISubject
    {
        private List<IObserver> observers_ = new List<IObserver>();

        public void subscribe(IObserver observer)
        {
            observers_.Add(observer);
        }

        public void unsubscribe(IObserver observer)
        {
            observers_.Remove(observer);
        }

        public void Notify(DataTable dataTable)
        {
            foreach (IObserver observer in observers_)
            {
                DataRow row = dataTable.Rows[observer.dpkt_ - 1];
                string value = row["Werte"].ToString();
                observer.Update(value != "" ? value + " " + row["Einheit"].ToString() : "");
            }
        }
    }
}
