/*
 * What the host program sends to a plug-in.
 */
using System.Threading.Tasks;

namespace Obsalin
{
    public interface IPlugin2
    {
        string Name();
        Task Start();
        FrmTemplate PluginForm();
        void Stop();
        void ResetCount();
    }
}
