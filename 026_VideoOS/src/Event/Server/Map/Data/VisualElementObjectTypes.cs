/*
 * Holds fixed Guid values that tag the type of a visual element, each exposed as a read-only
 * property. All lists the twelve of them. Guids compare by value, so a stored or transmitted type
 * matches a property here only if its Guid is identical. Nothing in this class decides how a type
 * is drawn or handled; it only supplies the identifiers.
 */
using System;
using System.Collections.Generic;


namespace VideoOS.Event.Server.Map.Data
{
    public static class VisualElementObjectTypes
    {
        /// <summary>
        /// The backing fields are private and exposed only through getter properties, so outside
        /// code cannot change them, and each property returns the same Guid on every read.
        /// </summary>
        private static Guid _camera = new Guid("b1e26e7d-2d8e-4ad0-93b1-7d19430d0e2c");
        public static Guid Camera
        {
            get => _camera;
        }

        private static Guid _hotzone = new Guid("fb908a91-c777-4b52-8ebc-b529b44093c4");
        public static Guid Hotzone
        {
            get => _hotzone;
        }

        private static Guid _map = new Guid("da39f4ca-20fc-48ab-82cf-8508bbb7e67a");
        public static Guid Map
        {
            get => _map;
        }

        private static Guid _microphone = new Guid("4f844d02-ca9f-4e09-a0c2-f4902a3311b3");
        public static Guid Microphone
        {
            get => _microphone;
        }

        private static Guid _ptzPreset = new Guid("400fa107-d05b-4351-a41a-87906c4cb010");
        public static Guid PTZPreset
        {
            get => _ptzPreset;
        }

        private static Guid _ptzCamera = new Guid("9b936e2e-d2f4-4a25-a916-fd3ace512dc9");
        public static Guid PTZCamera
        {
            get => _ptzCamera;
        }

        private static Guid _server = new Guid("24d03365-3ab2-4429-a4e9-190472ae72ae");
        public static Guid Server
        {
            get => _server;
        }

        private static Guid _text = new Guid("d813a612-a715-4728-9a1f-dea3c5f2b510");
        public static Guid Text
        {
            get => _text;
        }

        private static Guid _event = new Guid("0227e646-971c-44e0-9a1e-627b08abe8c6");
        public static Guid Event
        {
            get => _event;
        }

        private static Guid _output = new Guid("42ac21f4-40dd-4d9a-b2b7-a189e79be1cb");
        public static Guid Output
        {
            get => _output;
        }

        private static Guid _speaker = new Guid("2453bc00-4d50-43c0-bf22-9f9eddd49e28");
        public static Guid Speaker
        {
            get => _speaker;
        }

        private static Guid _interconnectedSystem = new Guid("c55a0485-ffdf-46fa-8560-442148655b22");
        public static Guid InterconnectedSystem
        {
            get => _interconnectedSystem;
        }

        /// <summary>
        /// A new list and array are built on every read, so a caller that changes the returned
        /// array does not affect later reads.
        /// </summary>
        public static Guid[] All
        {
            get
            {
                List<Guid> types = new List<Guid>();
                // The order is fixed: Camera first and InterconnectedSystem last, twelve entries
                // in all, with no duplicates.
                types.Add(Camera);
                types.Add(Hotzone);
                types.Add(Map);
                types.Add(Microphone);
                types.Add(PTZPreset);
                types.Add(PTZCamera);
                types.Add(Server);
                types.Add(Text);
                types.Add(Event);
                types.Add(Output);
                types.Add(Speaker);
                types.Add(InterconnectedSystem);

                return types.ToArray();
            }
        }
    }
}
