/*
 * Converts between stored game wrappers and plain games in both directions, copying the identity,
 * code name, display name and price.
 */
using AutoMapper;

namespace GameStore.Entities.DataAccessModels.Mapping
{
    internal class GameWrapperMappingProfile : Profile
    {
        public GameWrapperMappingProfile()
        {
            // Converting to a plain game drops the developer and awards; GetAllGames relies on
            // this to return bare games.
            CreateMap<GameWrapper, Game>()
                .ForMember(dst => dst.Id,
                           opt => opt.MapFrom(wrapper => wrapper.Id))
                .ForMember(dst => dst.CodeName,
                           opt => opt.MapFrom(wrapper => wrapper.CodeName))
                .ForMember(dst => dst.DisplayName, 
                           opt => opt.MapFrom(wrapper => wrapper.DisplayName))
                .ForMember(dst => dst.Price,
                           opt => opt.MapFrom(wrapper => wrapper.Price));

            // In the other direction, the developer and awards are ignored. The new wrapper
            // therefore keeps a null developer and the empty award list from its initializer,
            // which AddGame then fills from tracked rows.
            CreateMap<Game, GameWrapper>()
                .ForMember(wrapper => wrapper.Id,
                           opt => opt.MapFrom(game => game.Id))
                .ForMember(wrapper => wrapper.CodeName,
                           opt => opt.MapFrom(game => game.CodeName))
                .ForMember(wrapper => wrapper.DisplayName,
                           opt => opt.MapFrom(game => game.DisplayName))
                .ForMember(wrapper => wrapper.Price,
                           opt => opt.MapFrom(game => game.Price))
                .ForMember(wrapper => wrapper.Developer,
                           options => options.Ignore())
                .ForMember(wrapper => wrapper.Awards,
                           options => options.Ignore());
        }
    }
}
