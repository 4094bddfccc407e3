/*
 * Builds the settable Property descriptors for a matrix's address, port and password, and for the
 * two inputs of the matrix command form. Each call returns a new Property, and the keys set here
 * are the same text that MatrixConfigurationApi reads back with TryGetPropertyValue, so renaming a
 * key here breaks parsing there.
 */
using VideoOS.ConfigurationAPI;
using System;
using System.Globalization;

namespace VideoOS.Management.Server.ConfigurationApi
{
    static class MatrixPropertyDefinition
    {
        public static Property GetAddressProperty(string address)
        {
            return new Property("Address", address)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyMatrixAddress,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyMatrixAddress",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        public static Property GetPortProperty(int port)
        {
            // The port is written with the invariant culture, so 12345 becomes "12345" with no
            // group separator in any locale, which ValidateItemInternal can parse back.
            return new Property("Port", port.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyMatrixPort,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyMatrixPort",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        public static Property GetPasswordProperty(string password)
        {
            // UIImportance.Password is set in place of Default, marking this value to the client
            // as a password.
            return new Property("Password", password)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyMatrixPassword,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyMatrixPassword",
                UIImportance = UIImportance.Password,
                SortKey = 100
            };
        }

        public static Property GetCommandTypeProperty(int commandType)
        {
            // The value is the enum's integer as invariant text, the same form MatrixCommand
            // compares the submitted command against.
            Property type = new Property("MatrixCommandType", commandType.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyMatrixCommandType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyMatrixCommandType",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
            // Each choice gives the client a name to show and a value to send back; a value not
            // listed here is rejected by MatrixCommand.
            type.ValueTypeInfos = new ValueTypeInfo[]
            {
                new ValueTypeInfo()
                {
                    Name = MatrixCommandType.ShowCameras.ToString(),
                    Value = ((int)MatrixCommandType.ShowCameras).ToString(CultureInfo.InvariantCulture)
                },
                new ValueTypeInfo()
                {
                    Name = MatrixCommandType.Clear.ToString(),
                    Value = ((int)MatrixCommandType.Clear).ToString(CultureInfo.InvariantCulture)
                },
            };
            return type;
        }

        public static Property GetCameraListProperty()
        {
            // The scalar value stays empty; the selected cameras travel in ValueArray instead.
            Property camList = new Property("MatrixCameraList", "");
            camList.ValueType = "Array";
            camList.IsSettable = true;
            camList.DisplayName = Management.Server.Properties.ConfigurationApiResources.PropertyMatrixCameraList;
            // ItemReference is true only for this property, because its entries point at other
            // configuration items.
            camList.ItemReference = true;
            camList.ServerValidation = false;
            camList.TranslationId = "PropertyMatrixCameraList";
            camList.UIImportance = UIImportance.Default;
            camList.SortKey = 100;

            camList.ValueArray = new string[0];
            // ArrayValueType "Path" tells the client each array entry is an item path, which
            // MatrixCommand turns into an id through ConfigurationItemPath.CreatePath.
            camList.ValueTypeInfos = new ValueTypeInfo[]
            {
                new ValueTypeInfo()
                {
                    Name = "ArrayValueType",
                    Value = "Path"
                },
            };
            return camList;
        }
    }
}
