/*
 * Static holder for a shared list of IEnv instances; Instances stays null until SetInstances
 * assigns it.
 */
using System.Collections.Generic;
using TaCommon.Operations;

namespace TaCommon
{
    public static class Env
    {
        public static List<IEnv> Instances { get; private set; }

        public static void SetInstances(List<IEnv> instances) => Instances = instances;
    }
}
