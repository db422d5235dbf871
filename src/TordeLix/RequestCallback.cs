/*
 * Holds a success delegate and an error delegate for one request; only the success delegate also
 * receives a typed T value.
 */
using System;

namespace TordeLix
{
    public class RequestCallback<T>
    {
        public Action<T, string, int> Success { get { return _Success; } set { _Success = value; } }
        public Action<string, int> Error { get { return _Error; } set { _Error = value; } }

        private Action<T, string, int> _Success;
        private Action<string, int> _Error;
    }
}
