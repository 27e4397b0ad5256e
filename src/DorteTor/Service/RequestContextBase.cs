/*
 * Serves as the common base for every request body, so NetworkService can accept any of them as
 * one type.
 */
using System;

namespace DorteTor.Service
{
    [Serializable]
    public class RequestContextBase
    {
    }
}
