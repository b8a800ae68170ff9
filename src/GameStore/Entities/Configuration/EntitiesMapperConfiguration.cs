/*
 * Registers the profile that maps between stored game wrappers and plain games on a mapper
 * configuration that is being built.
 */
using AutoMapper;
using GameStore.Entities.DataAccessModels.Mapping;

namespace GameStore.Entities.Configuration
{
    public static class EntitiesMapperConfiguration
    {
        public static void InitialializeMappings(IMapperConfigurationExpression configuration)
        {
            configuration.AddProfile<GameWrapperMappingProfile>();
        }
    }
}
