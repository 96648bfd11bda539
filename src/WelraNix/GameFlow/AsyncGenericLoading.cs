/*
 * Wraps one of four kinds of work as a loading step: a plain action, a coroutine run on an owner
 * behaviour, a ready Awaitable, or a function that produces one. Each constructor fills only the
 * fields for its kind. Load picks the first source that is set, logs it, waits for it to finish,
 * then sets progress to 1.
 */
using System;
using System.Collections;
using FuseBox;
using UnityEngine;

namespace WelraNix.GameFlow
{
    public class AsyncGenericLoading : AsyncLoadOp
    {
        private readonly Action action;
        private readonly MonoBehaviour owner;
        private readonly IEnumerator coroutine;
        private readonly Awaitable awaitable;
        private readonly Func<Awaitable> provider;
        private readonly string logDescription;

        public AsyncGenericLoading(Action action, string logDescription)
        {
            this.action = action;
            this.logDescription = logDescription;
        }
        
        public AsyncGenericLoading(MonoBehaviour owner, IEnumerator coroutine)
        {
            this.owner = owner;
            this.coroutine = coroutine;
        }
        
        public AsyncGenericLoading(Awaitable awaitable, string logDescription)
        {
            this.awaitable = awaitable;
            this.logDescription = logDescription;
        }

        public AsyncGenericLoading(Func<Awaitable> provider, string logDescription)
        {
            this.provider = provider;
            this.logDescription = logDescription;
        }

        /// <summary>
        /// Sources are checked in a fixed order: action, coroutine, provider, then awaitable. Each
        /// constructor sets just one of them, so only that branch runs. Progress goes straight from
        /// 0 to 1, with no values in between.
        /// </summary>
        public override async Awaitable Load()
        {
            if (action != null)
            {
                Debug.Log($"[LOADER] Running action: {logDescription}");
                action?.Invoke();
                progress = 1f;
                return;
            }

            if (coroutine != null)
            {
                Debug.Log($"[LOADER] Running coroutine: {logDescription}");
                await owner.StartCoroutineAsync(coroutine);
                progress = 1f;
                return;
            }

            if (provider != null)
            {
                Debug.Log($"[LOADER] Awaiting from provider: {logDescription}");
                // The provider is called only here, so its Awaitable is created when Load runs
                // rather than at construction.
                await provider.Invoke();
                progress = 1f;
                return;
                
            }
            
            Debug.Log($"[LOADER] Awaiting: {logDescription}");
            await awaitable;
            progress = 1f;
        }
    }
}
