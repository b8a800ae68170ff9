/*
 * A gamer record with an avatar image stored as raw bytes.
 */
namespace GameStore.Entities.DataAccessModels
{
    public class Gamer : ModelBase
    {
        public byte[] Avatar { get; set; }
    }
}
