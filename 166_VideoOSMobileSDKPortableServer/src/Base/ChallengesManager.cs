/*
 * Hands out one-time challenges, each paired with a keyed hash, and keeps a queue of them topped
 * up. Once Initialize has stored the key as hex and Activate has succeeded, GetNextChallenge
 * dequeues the oldest unexpired challenge, hashes it and checks how many are left. When the count
 * drops below a threshold, CheckRestCount asks the GetChallenges delegate for more. That
 * delegate's callback, AddChallengesExternal, enqueues the new challenges, resets the refill state
 * and checks again. _queueLocker guards the queue and _stateLocker guards the refill state.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    internal class ChallengesManager : IChallengesManager
    {
        /// <summary>
        /// Refill stage: Normal means no request is pending, and the other two record which
        /// low-water request has been sent, so each threshold fires at most once until a batch
        /// arrives.
        /// </summary>
        private enum State
        {
            Normal,
            MinQueueSizeOneReached,
            MinQueueSizeTwoReached
        }

        public static readonly TimeSpan ExpirationServer = new TimeSpan(1, 0, 0);
        public static readonly TimeSpan ExpirationThreshold = new TimeSpan(0, 5, 0);
        /// <summary>
        /// Challenges are served only while younger than 55 minutes (1 h minus 5 min); older ones
        /// are dropped when dequeued.
        /// </summary>
        public static readonly TimeSpan ExpirationInterval = ExpirationServer - ExpirationThreshold;

        private bool _initialized = false;
        private bool _activated = false;
        private byte[] _privateKey;
        private string _privateKeyHexEncoded;

        public const uint MaxSingleGeneratedChallenges = 100;

        public const uint MaxQueueSize = 500;

        /// <summary>
        /// Low-water marks are compared with the queue length left after a dequeue: falling below
        /// 50 asks for 50 more, and falling below 25 asks for 100 more.
        /// </summary>
        public const uint MinQueueSizeOne = 50;
        public const uint MinQueueSizeTwo = 25;

        public const uint QueueSizeOneRequestCount = 50;
        public const uint QueueSizeTwoRequestCount = 100;

        private readonly object _queueLocker = new object();
        private readonly Queue<ChallengeData> _challenges = new Queue<ChallengeData>();
        private readonly VideoOS.Mobile.Portable.Encryption.ISha512Hasher _sha512Hasher;
        private readonly object _stateLocker = new object();
        private State _state = State.Normal;

        public ChallengesManager()
        {
            _sha512Hasher = new VideoOS.Mobile.Portable.Encryption.Sha512HasherImplementer();
        }

        /// <summary>
        /// Copies the key, so later changes to the caller's array do not reach _privateKey, then
        /// stores its hex form through the string overload.
        /// </summary>
        public bool Initialize(byte[] privateKey)
        {
            _privateKey = new byte[privateKey.Length];
            Array.Copy(privateKey, _privateKey, privateKey.Length);
            return this.Initialize(EncodeToHexString(_privateKey));
        }

        /// <summary>
        /// Always reports success and does not check the string; Activate succeeds only after one
        /// of the Initialize overloads has run.
        /// </summary>
        public bool Initialize(string privateKeyHexString)
        {
            _privateKeyHexEncoded = privateKeyHexString;
            _initialized = true;

            return _initialized;
        }

        public bool Activate()
        {
            _activated = _initialized;
            return _activated;
        }

        public bool IsActive
        {
            get
            {
                return _activated;
            }
        }

        /// <summary>
        /// Uppercases the challenge, appends the hex key, hashes the UTF-8 bytes and returns
        /// Base64, so the same challenge in any letter case gives the same hash.
        /// </summary>
        public string GenerateHashForChallenge(string challenge)
        {
            string value = challenge.ToUpper() + _privateKeyHexEncoded;
            byte[] inp = Encoding.UTF8.GetBytes(value);
            return Convert.ToBase64String(_sha512Hasher.ComputeHash(inp));
        }

        /// <summary>
        /// BitConverter gives uppercase pairs separated by dashes; removing the dashes turns {0x0A,
        /// 0xFF} into "0AFF".
        /// </summary>
        public static string EncodeToHexString(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        public ChallengePair GetNextChallenge()
        {
            if (!_activated)
                return null;

            ChallengePair challengePair = null;
            int queueLength = 0;
            DateTime utcNow = DateTime.UtcNow;

            lock (_queueLocker)
            {
                // Discards expired entries until a fresh one is found; if the queue runs dry
                // first, the method returns null.
                while (_challenges.Count > 0)
                {
                    ChallengeData challengeData = _challenges.Dequeue();

                    if (utcNow - challengeData.CreatedUtc < ExpirationInterval)
                    {
                        challengePair = new ChallengePair { Challenge = challengeData.Challenge };
                        break;
                    }
                }

                // The length is read inside the lock, so the refill check sees the count as it
                // stood right after this dequeue.
                queueLength = _challenges.Count;
            }

            // Hashing and the refill check run after the queue lock is released, and only when a
            // challenge was actually served.
            if (challengePair != null)
            {
                challengePair.Hash = this.GenerateHashForChallenge(challengePair.Challenge);
                this.CheckRestCount(queueLength);
            }

            return challengePair;
        }

        public void AddChallenges(IEnumerable<string> challenges)
        {
            this.AddChallengesInternal(challenges);
        }

        /// <summary>
        /// Enqueues every challenge with the same creation time and returns the new queue length;
        /// while inactive it adds nothing and returns 0.
        /// </summary>
        internal int AddChallengesInternal(IEnumerable<string> challenges)
        {
            if (!_activated)
                return 0;

            DateTime utcNow = DateTime.UtcNow;
            int queueLength = 0;

            lock (_queueLocker)
            {
                foreach (string challenge in challenges)
                {
                    _challenges.Enqueue(new ChallengeData { Challenge = challenge, CreatedUtc = utcNow });
                }

                queueLength = _challenges.Count;
            }
            return queueLength;
        }

        /// <summary>
        /// Called by RequestChallenges with the number wanted, and with AddChallengesExternal as
        /// the callback that delivers them.
        /// </summary>
        public GetChallenges GetChallenges { get; set; }

        /// <summary>
        /// Example: from Normal, a count of 40 sets MinQueueSizeOneReached and asks for 50; a later
        /// count of 20 skips the first branch and asks for 100. A count of 20 straight from Normal
        /// sends both requests.
        /// </summary>
        private void CheckRestCount(int count)
        {
            if (count < MinQueueSizeOne)
            {
                lock (_stateLocker)
                {
                    if (_state == State.Normal)
                    {
                        _state = State.MinQueueSizeOneReached;
                        this.RequestChallenges(QueueSizeOneRequestCount);
                    }

                    if (count < MinQueueSizeTwo && _state != State.MinQueueSizeTwoReached)
                    {
                        _state = State.MinQueueSizeTwoReached;
                        this.RequestChallenges(QueueSizeTwoRequestCount);
                    }
                }
            }
        }

        private void RequestChallenges(uint count)
        {
            this.GetChallenges(count, new AddChallenges(this.AddChallengesExternal));
        }

        private void AddChallengesExternal(IEnumerable<string> challenges)
        {
            int queueLength = this.AddChallengesInternal(challenges);

            lock (_stateLocker)
            {
                // Resetting to Normal before rechecking lets a batch too small to lift the count
                // back to 50 trigger a new request at once.
                _state = State.Normal;
            }

            this.CheckRestCount(queueLength);
        }
    }
}
