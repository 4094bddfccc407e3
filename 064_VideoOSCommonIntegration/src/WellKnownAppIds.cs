/*
 * Fixed application ids for the HTTP.sys SSL bindings that the server API and recorder API own.
 */
using System;

namespace VideoOS.Common.Integration
{
    public static class WellKnownAppIds
    {
        public static readonly Guid ServerApiService = new Guid("9172FFF6-FA78-4E6B-8C3D-2FDFE21E0606");
        public static readonly Guid RecorderApiService = new Guid("327A57CD-4A77-4022-BA4F-E6BF5AF3F751");
    }
}
