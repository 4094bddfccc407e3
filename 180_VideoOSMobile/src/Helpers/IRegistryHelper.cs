using System.Windows.Forms;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Helpers
{
    /// <summary>
    /// The values under the mobile server's registry key as its installer reads them back: whether a value is
    /// there and valid, its text, and a text box or setting filled from it.
    /// </summary>
    public interface IRegistryHelper
    {
        bool HasValue(string name, RegistryHelperBase.CheckValue<string> check);

        bool HasValue<T>(string name, RegistryHelperBase.CheckValue<T> check);

        string Read(string name);

        void InitTextBox(TextBox textBox, string name);

        T InitValue<T>(T defaultValue, string name);
    }

    /// <summary>Hands out the registry helper over the mobile server's key.</summary>
    public interface IRegistryProvider
    {
        IRegistryHelper GetRegistryInstance();
    }
}
