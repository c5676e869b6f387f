/*
 * Holds the context of an asynchronous operation: the object it came from, a keyed dictionary of
 * state values and a list of collected responses. The constructor creates both collections empty.
 * The error and cancel flags start false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Core
{
    public class AsyncUserState<T>
    {
        public AsyncUserState(object from)
        {
            this.From = from;
            this.UserState = new Dictionary<T, object>();
            this.RespondCollection = new List<Object>();
        }

        public object From
        {
            get;
            set;
        }

        public Dictionary<T, object> UserState
        {
            get;
            set;
        }

public bool HasError
        {
            get;
            set;
        }

        public bool IsCancelled
        {
            get;
            set;
        }

        public List<object> RespondCollection
        {
            get;
            set;
        }
    }
}
