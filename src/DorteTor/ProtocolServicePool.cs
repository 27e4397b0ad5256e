/*
 * Reuses protocol service objects by keeping one stack per concrete type. Spawn pops an instance,
 * creating one when the stack is empty. Despawn, which NetworkService calls after every request,
 * pushes the instance back. Pooled objects are not reset between uses.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service;
using BaseFrame;

namespace DorteTor
{
    public static class ProtocolServicePool
    {
        public static T Spawn<T>() where T : ProtocolServiceBase, new()
        {
            var type = typeof (T);

            if (!_pools.ContainsKey(type))
            {
                _pools[type] = new Stack<ProtocolServiceBase>();
            }

            // An instance is created when the stack is empty, so Spawn always returns an instance.
            if (_pools[type].IsEmpty())
            {
                _pools[type].Push(new T());
            }

            return (T)_pools[type].Pop();
        }

        public static void Despawn<T>(T inst) where T : ProtocolServiceBase
        {
            // The runtime type is used so the instance returns to its own stack. A type that was
            // never spawned has no stack here, and indexing _pools throws.
            var type = inst.GetType();
            _pools[type].Push(inst);
        }

        private static Dictionary<Type, Stack<ProtocolServiceBase>> _pools = new Dictionary<Type, Stack<ProtocolServiceBase>>();
    }
}
