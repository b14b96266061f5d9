// Part of the server stand-in: the list of the areas whose endpoints it answers.
namespace GameServer
{
	public partial class Server
	{
		void AddRoutes()
		{
			AddLoginRoutes();
			AddMyPageRoutes();
			AddStoryRoutes();
			AddItemRoutes();
			AddRoundRoutes();
			AddCardRoutes();
			AddGachaRoutes();
			AddSocialRoutes();
			AddAccountRoutes();
		}
	}
}
