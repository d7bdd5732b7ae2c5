namespace Fenvevo.Core.Services.DbController
{
    /// <summary>
    /// Hands out the controller of the workspace database.
    /// </summary>
    public static class DbControllerFactory
    {
        private static readonly IDbController controller = new FbDbController();

        public static IDbController GetDbController()
        {
            return controller;
        }
    }
}
