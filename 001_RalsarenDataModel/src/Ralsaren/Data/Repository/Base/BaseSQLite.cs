using Ralsaren.Domain.Services;
using Splat;
using SQLite;

namespace Ralsaren.Data.Repository.Base
{
    /// <summary>
    /// Clase base para implementar los DAO, usada para heredar los métodos necesarios para trabajar contra la base de datos local.
    /// </summary>
    public class BaseSQLite
    {
        /// <summary>
        /// Objeto que nos aporta los métodos necesarios para gestionar la base de datos SQLite en la plataforma móvil.
        /// </summary>
        protected ISQLite iSQLite;

        /// <summary>
        /// Objeto que nos aporta los métodos necesarios para acceder a la base de datos SQLite local, gestionada por la clase iSQLite.
        /// </summary>
        protected SQLiteConnection db;

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        protected BaseSQLite()
        {
            // ISQLite must be registered with the locator before any derived store is built,
            // because the constructor fetches it and opens the connection right away.
            iSQLite = Locator.Current.GetService<ISQLite>();
            db = iSQLite.GetConnection();
        }
    }
}
