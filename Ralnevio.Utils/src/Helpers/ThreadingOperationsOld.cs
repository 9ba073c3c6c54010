using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ralnevio.Utils.Helpers
{
    /// <summary>
    /// класс со вспомогательными функциями для работы с многопоточностью
    /// Используем только до тех пор, пока на Фениксе не появится дотнет 4.5. После этот файл удалим и будем юзать проект Ralnevio.Common
    /// </summary>
    [Obsolete("Используем только до тех пор, пока на Фениксе не появится дотнет 4.5. После этот файл удалим и будем юзать проект Ralnevio.Common")]
    public class ThreadingOperationsOld
    {
        /// <summary>
        /// Starts one task per item and blocks until all finish. Each task takes the next item
        /// under the lock, so every item is handled exactly once, in no fixed order. A failing
        /// action surfaces as an AggregateException from WaitAll. Empty input returns at once.
        /// </summary>
        public static void RunMultithreadedAction<T>(IEnumerable<T> items, Action<T> action) where T : class
        {
            List<Task> tasks = new List<Task>();
            var counter = 0;
            var locker = new object();
            var itemsArr = items.ToArray();

            for (int i = 0; i < itemsArr.Length; i++)
            {
                tasks.Add(Task.Factory.StartNew(() =>
                {
                    T item = null;

                    lock (locker)
                    {
                        item = itemsArr[counter];
                        counter++;
                    }

                    action(item);
                }));
            }

            Task.WaitAll(tasks.ToArray());
        }
    }
}
