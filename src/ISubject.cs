/*
 * Subject contract: registers and removes observers, and Notify takes a DataTable.
 */
using System.Data;

namespace ParameterTool
{
    public interface ISubject
    {
        void subscribe(IObserver observer);
        void unsubscribe(IObserver observer);
        void Notify(DataTable dataTable);
    }
}
