/*
 * Declares a module with no overrides or declared dependencies, so it adds nothing itself.
 */
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.TowerCrane;

public class TowerCraneApplicationContractsModule : AbpModule
{
}
