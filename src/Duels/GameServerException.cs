/*
 * Carries the error flags and text a GameServerResponse shows.
 */
namespace Vellatix.Duels
{
    public class GameServerException
    {
        public bool isError;
        public bool needCustomHandler;
        public string text;
    }
}
