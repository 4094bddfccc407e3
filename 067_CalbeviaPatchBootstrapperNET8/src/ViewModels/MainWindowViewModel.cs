/*
 * Holds the main window's shared state: product and brand names, the title, a UAC shield icon, and
 * three footer buttons with their text, enabled state, visibility and alignment. The constructor
 * reads the product names from the bootstrapper engine when one is present. It then registers
 * itself with ViewNavigationService and wraps that service's left, middle and right handlers as
 * commands, so button clicks go through the navigation service. Every setter except TitleName's
 * raises PropertyChanged only when the value changes.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Calbevia.Patch.Bootstrapper.NET8.Services;

namespace Calbevia.Patch.Bootstrapper.NET8.ViewModels
{
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the same three command objects as the individual button properties, in left,
        /// middle, right order.
        /// </summary>
        public ICommand[] Commands { get; set; }
        public ICommand ButtonLeftCommand { get; set; }
        public ICommand ButtonMiddleCommand { get; set; }
        public ICommand ButtonRightCommand { get; set; }

        public string ProductName
        {
            get => _productName;
            set
            {
                if (_productName != value)
                {
                    _productName = value;
                    OnPropertyChanged(nameof(ProductName));
                }
            }
        }

        public BitmapSource ShieldIcon
        {
            get => _shieldIcon;

            set
            {
                if (_shieldIcon != value)
                {
                    _shieldIcon = value;
                    OnPropertyChanged(nameof(ShieldIcon));
                }
            }
        }

        public string TitleName
        {
            get => _titleName;
            set
            {
                // This setter checks the stored title for null instead of comparing it with the
                // new value. It assigns and notifies on every set while the stored title is
                // non-null, which holds from the start because the field is initialised. Once null
                // is stored, later sets are ignored.
                if (_titleName != null)
                {
                    _titleName = value;
                    OnPropertyChanged(nameof(TitleName));
                }
            }
        }

        /// <summary>
        /// Static and recomputed on each read, formatted with the invariant culture so it is plain
        /// digits in any locale; it raises no change notification.
        /// </summary>
        public static string CurrentYear => DateTime.Today.Year.ToString(CultureInfo.InvariantCulture);

        public string BrandName
        {
            get => _brandName;
            set
            {
                if (_brandName != value)
                {
                    _brandName = value;
                    OnPropertyChanged(nameof(BrandName));
                }
            }
        }

        public string ProductFullName
        {
            get => _productFullName;

            set
            {
                if (_productFullName != value)
                {
                    _productFullName = value;
                    OnPropertyChanged(nameof(ProductFullName));
                }
            }
        }

        public string ButtonLeftText
        {
            get => _buttonLeftText;

            set
            {
                // The comparison uses the raw value but the field stores it upper-cased, so
                // setting "Exit" when "EXIT" is stored still reassigns and notifies. The other two
                // button texts behave the same way.
                if (_buttonLeftText != value)
                {
                    _buttonLeftText = value.ToUpper();
                    OnPropertyChanged(nameof(ButtonLeftText));
                }
            }
        }

        public string ButtonMiddleText
        {
            get => _buttonMiddleText;

            set
            {
                if (_buttonMiddleText != value)
                {
                    _buttonMiddleText = value.ToUpper();
                    OnPropertyChanged(nameof(ButtonMiddleText));
                }
            }
        }

        public string ButtonRightText
        {
            get => _buttonRightText;

            set
            {
                if (_buttonRightText != value)
                {
                    _buttonRightText = value.ToUpper();
                    OnPropertyChanged(nameof(ButtonRightText));
                }
            }
        }

        public bool IsLeftButtonEnabled
        {
            get => _isLeftButtonEnabled;
            set
            {
                if (_isLeftButtonEnabled != value)
                {
                    _isLeftButtonEnabled = value;
                    OnPropertyChanged(nameof(IsLeftButtonEnabled));
                }
            }
        }

        public bool IsMiddleButtonEnabled
        {
            get => _isMiddleButtonEnabled;

            set
            {
                if (_isMiddleButtonEnabled != value)
                {
                    _isMiddleButtonEnabled = value;
                    OnPropertyChanged(nameof(IsMiddleButtonEnabled));
                }
            }
        }

        public bool IsRightButtonEnabled
        {
            get => _isRightButtonEnabled;
            set
            {
                if (_isRightButtonEnabled != value)
                {
                    _isRightButtonEnabled = value;
                    OnPropertyChanged(nameof(IsRightButtonEnabled));
                }
            }
        }

        public Visibility IsLeftButtonVisible
        {
            // False maps to Hidden rather than Collapsed, so a hidden button keeps its space in
            // the footer layout.
            get => _isLeftButtonVisible
                ? Visibility.Visible
                : Visibility.Hidden;

            set
            {
                // Any value other than Visible, including Hidden and Collapsed, is stored as false
                // and read back as Hidden.
                var boolVal = value == Visibility.Visible;

                if (_isLeftButtonVisible != boolVal)
                {
                    _isLeftButtonVisible = boolVal;
                    OnPropertyChanged(nameof(IsLeftButtonVisible));
                }
            }
        }

        public Visibility IsMiddleButtonVisible
        {
            get => _isMiddleButtonVisible
                ? Visibility.Visible
                : Visibility.Hidden;

            set
            {
                var boolVal = value == Visibility.Visible;

                if (_isMiddleButtonVisible != boolVal)
                {
                    _isMiddleButtonVisible = boolVal;
                    OnPropertyChanged(nameof(IsMiddleButtonVisible));
                }
            }
        }

        public Visibility IsRightButtonVisible
        {
            get => _isRightButtonVisible
                ? Visibility.Visible
                : Visibility.Hidden;

            set
            {
                var boolVal = value == Visibility.Visible;

                if (_isRightButtonVisible != boolVal)
                {
                    _isRightButtonVisible = boolVal;
                    OnPropertyChanged(nameof(IsRightButtonVisible));
                }
            }
        }

        /// <summary>
        /// Starts at Right; like the rest of the footer state, it changes only through this
        /// notifying setter.
        /// </summary>
        public HorizontalAlignment ButtonsHorizontalAllignment
        {
            get => _buttonsHorizontalAlignment;
            set
            {
                if (_buttonsHorizontalAlignment != value)
                {
                    _buttonsHorizontalAlignment = value;
                    OnPropertyChanged(nameof(ButtonsHorizontalAllignment));
                }
            }
        }

        private string _productName;
        private string _productFullName;
        private string _buttonLeftText = "Left";
        private string _buttonMiddleText = "Center";
        private string _buttonRightText = "Right";
        /// <summary>
        /// All three buttons start disabled and hidden until other code sets these properties.
        /// </summary>
        private bool _isLeftButtonEnabled;
        private bool _isMiddleButtonEnabled;
        private bool _isRightButtonEnabled;
        private bool _isLeftButtonVisible;
        private bool _isMiddleButtonVisible;
        private bool _isRightButtonVisible;
        private HorizontalAlignment _buttonsHorizontalAlignment = HorizontalAlignment.Right;
        private string _brandName = "Calbevia Systems";
        private string _titleName = "Calbevia Patch Installer";
        private BitmapSource _shieldIcon;

        public MainWindowViewModel() : base(ViewTypes.MainView)
        {
            // These texts go through the upper-casing setters, so the stored values become TEST,
            // INSTALL/UNINSTALL and EXIT.
            ButtonLeftText = "Test";
            ButtonMiddleText = "Install/Uninstall";
            ButtonRightText = "EXIT";

            // The engine reference is checked first. If it is null, or a variable is missing,
            // ProductName or ProductFullName stays null.
            if (PatchBootstrapper.Engine is not null)
            {
                if (PatchBootstrapper.Engine.ContainsVariable("ProductName"))
                {
                    ProductName = PatchBootstrapper.Engine.GetVariableString("ProductName");
                }

                if (PatchBootstrapper.Engine.ContainsVariable("ProductFullName"))
                {
                    ProductFullName = PatchBootstrapper.Engine.GetVariableString("ProductFullName");
                }
            }

            BrandName = Variables.BrandName.ToString();
            // Built after BrandName is assigned, so the title follows the brand value rather than
            // the field's initial text.
            TitleName = $"{BrandName} Patch Installer";

            // Stores this instance on the shared navigation service before that service's three
            // button handlers are wrapped as commands.
            ViewNavigationService.Instance.MainWindowViewModel = this;
            ButtonLeftCommand = new MyCommand(ViewNavigationService.Instance.LeftButtonCommand);
            ButtonMiddleCommand = new MyCommand(ViewNavigationService.Instance.MiddleButtonCommand);
            ButtonRightCommand = new MyCommand(ViewNavigationService.Instance.RightButtonCommand);

            Commands = new[]
            {
                ButtonLeftCommand,
                ButtonMiddleCommand,
                ButtonRightCommand
            };

            LoadShieldIcon();
        }

        /// <summary>
        /// The shield is loaded only when the process is not elevated; when it is elevated,
        /// ShieldIcon stays null.
        /// </summary>
        private void LoadShieldIcon()
        {
            if (!ApplicationService.IsElevated)
            {
                ShieldIcon = Win32ApiHelper.GetShieldIcon();
            }
        }
    }
}
