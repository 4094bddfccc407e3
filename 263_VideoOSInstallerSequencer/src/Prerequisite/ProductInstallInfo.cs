using System.Linq;
using Microsoft.Installer.ProductConfig;

namespace VideoOS.Installer.Sequencer.Prerequisite
{
    /// <summary>
    /// What a prerequisite's install check found: nothing to do, the command that installs it, or
    /// why it cannot be installed.
    /// </summary>
    public class ProductInstallInfo
    {
        /// <summary>
        /// The prerequisite is present; there is nothing to install.
        /// </summary>
        public ProductInstallInfo(string displayName)
        {
            DisplayName = displayName;
        }

        /// <summary>
        /// Picks the first of the product's commands that none of its bypass conditions skips,
        /// given the value that the check found for the property (null when nothing was found).
        /// When a fail condition of that command holds, ErrorString tells why instead.
        /// </summary>
        public ProductInstallInfo(string displayName, Product product, string property, object value)
        {
            DisplayName = displayName;
            ProductCode = product.ProductCode;

            foreach (CommandsTypeCommand command in product.Commands ?? new CommandsTypeCommand[0])
            {
                CommandsTypeCommandInstallConditions conditions = command.InstallConditions;
                if (conditions?.BypassIf != null && conditions.BypassIf.Any(c => Holds(c, property, value)))
                {
                    continue;
                }

                InstallConditionType failure = conditions?.FailIf?.FirstOrDefault(c => Holds(c, property, value));
                if (failure != null)
                {
                    ErrorString = failure.String;
                }
                else
                {
                    Command = command;
                }
                break;
            }
        }

        public string DisplayName { get; private set; }

        public string ProductCode { get; private set; }

        /// <summary>
        /// The command that installs the prerequisite; null when nothing is to be installed.
        /// </summary>
        public CommandsTypeCommand Command { get; private set; }

        /// <summary>
        /// Why the prerequisite cannot be installed; null when it can.
        /// </summary>
        public string ErrorString { get; private set; }

        private static bool Holds(InstallConditionType condition, string property, object value)
        {
            return condition.Property == property && CompareHelper.Compare(value?.ToString(), condition.Value, condition.Compare);
        }
    }
}
