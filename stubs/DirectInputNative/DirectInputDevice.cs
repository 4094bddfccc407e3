// Stand-in for the native DirectInput joystick layer of VideoOS.DirectXMW.DirectInputMW (C++ over
// dinput8), a device interface that cannot be had here. It behaves as DirectInput does on a
// machine with no game controller attached: managers are created and accept their window, and
// enumeration finds no joystick, so no joystick object is ever handed out.
using System;
using System.Runtime.InteropServices;

namespace DirectInputNative
{
    public static unsafe class DirectInputDevice
    {
        /// <summary>DirectInput's success code.</summary>
        private const int DI_OK = 0;

        /// <summary>DirectInput's code for a device that is not attached.</summary>
        private const int DIERR_UNPLUGGED = unchecked((int)0x80040209);

        /// <summary>The C++ runtime's operator new.</summary>
        public static void* Allocate(ulong count)
        {
            return Marshal.AllocHGlobal(new IntPtr((long)count)).ToPointer();
        }

        /// <summary>The C++ runtime's operator delete; a null pointer is ignored.</summary>
        public static void Free(void* block)
        {
            if (block != null)
            {
                Marshal.FreeHGlobal(new IntPtr(block));
            }
        }

        /// <summary>Constructs a manager in the block given and returns it.</summary>
        public static void* CreateManager(void* manager)
        {
            return manager;
        }

        public static int SetCooperativeLevel(void* manager, IntPtr window)
        {
            return DI_OK;
        }

        /// <summary>
        /// Calls the callback once for each attached joystick: there is none.
        /// </summary>
        public static int EnumerateJoysticks(void* manager, IntPtr callback)
        {
            return DI_OK;
        }

        /// <summary>Destroys and frees a manager made by CreateManager.</summary>
        public static void ReleaseManager(void* manager)
        {
            Free(manager);
        }

        // No joystick is ever handed out, so the joystick calls below only meet a device that is
        // not attached.

        public static int InitializeJoystick(void* joystick)
        {
            return DIERR_UNPLUGGED;
        }

        public static int AcquireJoystick(void* joystick)
        {
            return DIERR_UNPLUGGED;
        }

        public static int EnumerateJoystickObjects(void* joystick, IntPtr callback)
        {
            return DIERR_UNPLUGGED;
        }

        public static int GetJoystickState(void* joystick, void* state)
        {
            return DIERR_UNPLUGGED;
        }

        public static void ReleaseJoystick(void* joystick)
        {
        }
    }
}
