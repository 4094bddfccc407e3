/*
 * Fixed GUIDs naming the kinds of object a visual element can refer to, each exposed by a
 * read-only static property, plus All, which lists them together. The fields are private and never
 * reassigned, so the values stay the same for the life of the process.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public static class VisualElementObjectTypes
    {
        /// <summary>
        /// Guid parsing ignores letter case, so the mixed case across these strings has no effect
        /// on the values.
        /// </summary>
        private static Guid _camera = new Guid("B1E26E7D-2D8E-4ad0-93B1-7D19430D0E2C"); // Camera type
        private static Guid _hotzone = new Guid("FB908A91-C777-4b52-8EBC-B529B44093C4");
        private static Guid _map = new Guid("DA39F4CA-20FC-48ab-82CF-8508BBB7E67A");
        private static Guid _microphone = new Guid("4F844D02-CA9F-4E09-A0C2-F4902A3311B3");
        private static Guid _ptzPreset = new Guid("400FA107-D05B-4351-A41A-87906C4CB010"); // Camera Presetid.Kind == Kind.Preset
        private static Guid _ptzCamera = new Guid("9B936E2E-D2F4-4a25-A916-FD3ACE512DC9"); // Top level PTZ camera
        private static Guid _server = new Guid("24D03365-3AB2-4429-A4E9-190472AE72AE");
        private static Guid _text = new Guid("D813A612-A715-4728-9A1F-DEA3C5F2B510");

        private static Guid _event = new Guid("0227e646-971c-44e0-9a1e-627b08abe8c6");
        private static Guid _output = new Guid("42ac21f4-40dd-4d9a-b2b7-a189e79be1cb");
        private static Guid _speaker = new Guid("2453bc00-4d50-43c0-bf22-9f9eddd49e28");

        private static Guid _interconnectedSystem = new Guid("c55a0485-ffdf-46fa-8560-442148655b22");

        public static Guid Camera
        {
            get
            {
                return _camera;
            }
        }

        public static Guid Hotzone
        {
            get
            {
                return _hotzone;
            }
        }

        public static Guid Map
        {
            get
            {
                return _map;
            }
        }

        public static Guid Microphone
        {
            get
            {
                return _microphone;
            }
        }

        public static Guid PTZPreset
        {
            get
            {
                return _ptzPreset;
            }
        }
        public static Guid PTZCamera
        {
            get
            {
                return _ptzCamera;
            }
        }
        public static Guid Server
        {
            get
            {
                return _server;
            }
        }

        public static Guid Text
        {
            get
            {
                return _text;
            }
        }
        public static Guid Event
        {
            get
            {
                return _event;
            }
        }
        public static Guid Output
        {
            get
            {
                return _output;
            }
        }
        public static Guid Speaker
        {
            get
            {
                return _speaker;
            }
        }
        public static Guid InterconnectedSystem
        {
            get
            {
                return _interconnectedSystem;
            }
        }

        /// <summary>
        /// Builds a new array of all twelve type GUIDs on every call, in the order listed, so
        /// callers may change the array without affecting later calls or the properties.
        /// </summary>
        public static Guid[] All
        {
            get
            {
                // A type added to this class appears in All only if it is also added to this list.
                var guids =new List<Guid>
                {
                    Camera, Hotzone, Map, Microphone, PTZPreset, PTZCamera, Server, Text, Event, Output, Speaker, InterconnectedSystem
                };
                return guids.ToArray();
            }
        }
    }
}
