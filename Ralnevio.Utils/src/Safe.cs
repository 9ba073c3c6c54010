/*
 * Runs a delegate and hands any exception it throws to a callback instead of letting it propagate.
 */
using System;

namespace Ralnevio.Utils
{
    public static class Safe
    {
        public static void A(Action a, Action<Exception> aex)
        {
            try
            {
                a();
            }
            catch (Exception ex)
            {
                aex(ex);
            }
        }

        /// <summary>
        /// Exceptions from a or from res both go to aex, but an exception thrown by aex itself
        /// still propagates.
        /// </summary>
        public static void F<T>(Func<T> a, Action<T> res, Action<Exception> aex)
        {
            try
            {
                res(a());
            }
            catch (Exception ex)
            {
                aex(ex);
            }
        }
        
    }
}
