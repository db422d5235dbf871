/*
 * Generic response envelope holding a status code, a typed payload, a message and a page count.
 */
using System;

namespace TordeLix
{
    [Serializable]
    public class Response<T>
    {
        public int status;
        public T data;
        public string message;

        public int totalpage;
        
        /// <summary>
        /// Treats any 2xx status as success: 204 returns true, while 199 and 300 return false.
        /// </summary>
        public bool isSuccessfull()
        {
            return status >= 200 && status < 300;
        }
    }
}
