/*
 * Outcome of a PJL query: a state, the value on success, and an optional exception on failure. The
 * private constructor means instances come only from Success or Failure, and Failure sets Value to
 * default(T). The fields are public and can change after creation.
 */
using System;

namespace Norvirex.Common.DeviceControl
{
    public class BrPJLResult<T>
    {
        public BrPJLState State;
        public T Value;
        public Exception Exception;

        private BrPJLResult()
        {
        }

        public static BrPJLResult<T> Success(T value)
        {
            return new BrPJLResult<T>
            {
                State = BrPJLState.Success,
                Value = value,
                Exception = null,
            };
        }

        public static BrPJLResult<T> Failure(BrPJLState state, Exception exception=null)
        {
            return new BrPJLResult<T>
            {
                State = state,
                Value = default(T),
                Exception = exception,
            };
        }
    }
}
