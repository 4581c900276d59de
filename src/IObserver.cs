/*
 * Observer contract: receives string updates and exposes dpkt_ and a TextBox.
 */
using System.Windows.Forms;

namespace ParameterTool
{
    public interface IObserver
    {
        int dpkt_ { get; set; }
        TextBox textBox_ { get; set; }
        void Update(string value);
    }
}
