/*
 * Keeps the app's local SQLite store on the db connection inherited from BaseSQLite. The
 * constructor creates a table for each stored type. Generic helpers insert, replace and delete
 * rows, and typed getters return the rows of each reference table, some filtered by plant or code.
 * Pajeras, providers and trasiegos are stored as JSON text in wrapper rows, with pajeras and
 * providers also keeping a few key columns. They are written with JsonConvert through AddItem and
 * read back by deserializing each row.
 */
using System;
using System.Linq;
using Ralsaren.Data.Repository.Base;
using Ralsaren.Domain.Repository;
using System.Collections.Generic;
using Ralsaren.Domain.Model;
using Newtonsoft.Json;
using Ralsaren.Domain.Model.StoreModel;


namespace Ralsaren.Data.Repository.SQLite
{
    public class SQLiteRepository : BaseSQLite, ISQLiteRepository
    {
        /// <summary>
        /// The base constructor runs first and provides db; the CreateTable calls then make sure a
        /// table exists for each stored type before any method here reads or writes it.
        /// </summary>
        public SQLiteRepository() : base()
        {
            db.CreateTable<Sincro>();
            db.CreateTable<TipoPaca>();
            db.CreateTable<GrupoCultivo>();
            db.CreateTable<Propietario>();
            db.CreateTable<Pais>();
            db.CreateTable<ComunidadAutonoma>();
            db.CreateTable<Provincia>();
            db.CreateTable<Municipio>();
            db.CreateTable<PajeraSerialized>();
            db.CreateTable<Gruista>();
            db.CreateTable<Campania>();
            db.CreateTable<Chofer>();
            db.CreateTable<Cultivo>();
            db.CreateTable<Empacador>();
            db.CreateTable<Matricula>();
            db.CreateTable<Planta>();
            db.CreateTable<ProcedenciaOrigen>();
            db.CreateTable<Propietario>();
            db.CreateTable<TipoBiomasa>();
            db.CreateTable<Empresa>();
            db.CreateTable<Vendedor>();
            db.CreateTable<Albaran>();
            db.CreateTable<Usuario>();
            db.CreateTable<TrasiegoSerialized>();
            db.CreateTable<Document>();
            db.CreateTable<Sitio>();
            db.CreateTable<ProviderSerialized>();
            db.CreateTable<Tercero>();
        }

        /// <summary>
        /// Inserts one row inside its own transaction; on any exception the transaction is rolled
        /// back and the same exception is rethrown, so the caller sees the failure and the insert
        /// does not stay.
        /// </summary>
        public void AddItem<T>(T item)
        {
            db.BeginTransaction();
            try
            {
                db.Insert(item);
                db.Commit();
            }
            catch
            {
                db.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Unlike AddItem, no catch surrounds these calls, so an exception from InsertAll
        /// propagates straight out after BeginTransaction.
        /// </summary>
        public void AddAll<T>(IEnumerable<T> items)
        {
            db.BeginTransaction();
            db.InsertAll(items, true);
            db.Commit();
        }

        public void DeleteItem<T>(T item)
        {
            db.BeginTransaction();
            db.Delete(item);
            db.Commit();
        }

        /// <summary>
        /// Removes every row of T's table in one transaction; DeleteAllPajeras, DeleteAllProviders
        /// and DeleteAllTrasiegos use it for the wrapper tables.
        /// </summary>
        public void DeleteAll<T>()
        {
            db.BeginTransaction();
            db.DeleteAll<T>();
            db.Commit();
        }

        /// <summary>
        /// InsertOrReplace inserts an item whose key is not yet stored and replaces the stored row
        /// when the key exists.
        /// </summary>
        public void UpdateItem<T>(T item)
        {
            db.BeginTransaction();
            var result = db.InsertOrReplace(item);
            db.Commit();
        }


        #region Datos necesarios en la aplicación

        public IEnumerable<TipoPaca> GetTiposPaca()
        {
            db.BeginTransaction();
            var query = db.Table<TipoPaca>();
            db.Commit();
            return query;
        }

        public IEnumerable<GrupoCultivo> GetGruposCultivo()
        {
            db.BeginTransaction();
            var query = db.Table<GrupoCultivo>();
            db.Commit();
            return query;
        }

        /// <summary>
        /// Keeps only owners whose PlantaCod equals the given plant code; the overload below
        /// returns owners of every plant.
        /// </summary>
        public IEnumerable<Propietario> GetPropietarios(string planta)
        {
            db.BeginTransaction();
            var query = db.Table<Propietario>().Where(x => x.PlantaCod.Equals(planta));
            db.Commit();

            return query;
        }

        public IEnumerable<Propietario> GetPropietarios()
        {
            db.BeginTransaction();
            var query = db.Table<Propietario>();
            db.Commit();
            return query;
        }

        /// <summary>
        /// Vendors are filtered on PlantaTercero, not on PlantaCod as owners are.
        /// </summary>
        public IEnumerable<Vendedor> GetVendedores(string planta)
        {
            db.BeginTransaction();
            var query = db.Table<Vendedor>().Where(x => x.PlantaTercero.Equals(planta));
            db.Commit();
            return query;
        }

        public IEnumerable<Tercero> GetTerceros()
        {
            db.BeginTransaction();
            var query = db.Table<Tercero>();
            db.Commit();
            return query;
        }

        public IEnumerable<Pais> GetPaises()
        {
            db.BeginTransaction();
            var query = db.Table<Pais>();
            db.Commit();
            return query;
        }

        /// <summary>
        /// Returns a sequence, not one country: it is empty when no PaisCod matches, and has more
        /// than one row if the code repeats.
        /// </summary>
        public IEnumerable<Pais> GetPais(string cod)
        {
            db.BeginTransaction();
            var query = db.Table<Pais>().Where(x => x.PaisCod.Equals(cod));
            db.Commit();
            return query;
        }

        public IEnumerable<ComunidadAutonoma> GetComunidadesAutonomas()
        {
            db.BeginTransaction();
            var query = db.Table<ComunidadAutonoma>();
            db.Commit();
            return query;
        }

        public IEnumerable<ComunidadAutonoma> GetComunidadAutonoma(string cod)
        {
            db.BeginTransaction();
            var query = db.Table<ComunidadAutonoma>().Where(x => x.CCAACod.Equals(cod));
            db.Commit();
            return query;
        }

        public IEnumerable<Provincia> GetProvincias()
        {
            db.BeginTransaction();
            var query = db.Table<Provincia>();
            db.Commit();
            return query;
        }

        public IEnumerable<Provincia> GetProvincia(string cod)
        {
            db.BeginTransaction();
            var query = db.Table<Provincia>().Where(x => x.ProvinciaCod.Equals(cod));
            db.Commit();
            return query;
        }

        public IEnumerable<Municipio> GetMunicipios()
        {
            db.BeginTransaction();
            var query = db.Table<Municipio>();
            db.Commit();
            return query;
        }

        /// <summary>
        /// Both values must match, e.g. province "X" with cod 5 returns only rows whose
        /// ProvinciaCod is "X" and whose MunicipioCod is 5.
        /// </summary>
        public IEnumerable<Municipio> GetMunicipio(string codProvincia, int cod)
        {
            db.BeginTransaction();
            var query = db.Table<Municipio>().Where(x => x.ProvinciaCod.Equals(codProvincia) && x.MunicipioCod == cod);
            db.Commit();
            return query;
        }

        /// <summary>
        /// Every Sincro row in the table is returned; no pending condition is applied here.
        /// </summary>
        public IEnumerable<Sincro> GetPendingSincro()
        {
            db.BeginTransaction();
            var query = db.Table<Sincro>();
            db.Commit();
            return query;
        }

        public IEnumerable<Gruista> GetGruistas()
        {
            db.BeginTransaction();
            var query = db.Table<Gruista>();
            db.Commit();
            return query;
        }

        public IEnumerable<Planta> GetPlantas()
        {
            db.BeginTransaction();
            var query = db.Table<Planta>();
            db.Commit();
            return query;
        }

        public IEnumerable<TipoBiomasa> GetTiposBiomasa()
        {
            db.BeginTransaction();
            var query = db.Table<TipoBiomasa>();
            db.Commit();
            return query;
        }

        public IEnumerable<Campania> GetCampanias()
        {
            db.BeginTransaction();
            var query = db.Table<Campania>();
            db.Commit();
            return query;
        }

        public IEnumerable<Cultivo> GetCultivos()
        {
            db.BeginTransaction();
            var query = db.Table<Cultivo>();
            db.Commit();
            return query;
        }

        public IEnumerable<Chofer> GetChofers()
        {
            db.BeginTransaction();
            var query = db.Table<Chofer>();
            db.Commit();
            return query;
        }

        public IEnumerable<Matricula> GetMatriculas()
        {
            db.BeginTransaction();
            var query = db.Table<Matricula>();
            db.Commit();
            return query;
        }

        public IEnumerable<Sitio> GetSitios()
        {
            db.BeginTransaction();
            var query = db.Table<Sitio>();
            db.Commit();
            return query;
        }

        public IEnumerable<ProcedenciaOrigen> GetProcedenciasOrigen()
        {
            db.BeginTransaction();
            var query = db.Table<ProcedenciaOrigen>();
            db.Commit();
            return query;
        }

        /// <summary>
        /// Packers are filtered on PlantaTercero, the same column used for vendors.
        /// </summary>
        public IEnumerable<Empacador> GetEmpacadores(string plantaCod)
        {
            db.BeginTransaction();
            var query = db.Table<Empacador>().Where(x => x.PlantaTercero.Equals(plantaCod));
            db.Commit();
            return query;
        }

        public IEnumerable<Empresa> GetEmpresas()
        {
            db.BeginTransaction();
            var query = db.Table<Empresa>();
            db.Commit();
            return query;
        }

        /// <summary>
        /// Delivery notes are filtered on the PLANTACOD column, so the result may hold several rows
        /// or none.
        /// </summary>
        public IEnumerable<Albaran> GetAlbaran(string plantaCod)
        {
            db.BeginTransaction();
            var query = db.Table<Albaran>().Where(x => x.PLANTACOD.Equals(plantaCod));
            db.Commit();
            return query;
        }

        public IEnumerable<Document> GetDocuments()
        {
            db.BeginTransaction();
            var query = db.Table<Document>();
            db.Commit();
            return query;
        }

        public IEnumerable<Usuario> GetUsuarios()
        {
            db.BeginTransaction();
            var query = db.Table<Usuario>();
            db.Commit();
            return query;
        }
        #endregion

        #region Datos sincronizados
        /// <summary>
        /// The key is the pajera's code when it has one, otherwise its TempId as text: code "P12"
        /// gives Id "P12", and a null code with TempId 7 gives Id "7". Code and TempId are also
        /// copied to their own columns so UpdatePajera can look rows up, and the whole object goes
        /// in as JSON.
        /// </summary>
        public void AddPajera(Pajera pajera)
        {
            var item = new PajeraSerialized();
            if (pajera.PAJE_CODPAJERA != null) item.Id = pajera.PAJE_CODPAJERA;
            else item.Id = pajera.TempId.ToString();

            item.PAJE_CODPAJERA = pajera.PAJE_CODPAJERA;
            item.TempId = pajera.TempId;
            item.SerializedPajera = JsonConvert.SerializeObject(pajera);

            AddItem(item);
        }
        /// <summary>
        /// Each pajera goes through AddItem in its own transaction, so if one insert throws, those
        /// before it stay stored and the rest are not attempted.
        /// </summary>
        public void AddPajeras(IEnumerable<Pajera> pajeras)
        {
            foreach (var pajera in pajeras)
            {
                AddPajera(pajera);
            }
        }

        /// <summary>
        /// Rows become Pajera objects by deserializing the stored JSON; the Select is deferred, so
        /// this runs again each time the result is enumerated.
        /// </summary>
        public IEnumerable<Pajera> GetPajeras()
        {
            db.BeginTransaction();
            var query = db.Table<PajeraSerialized>();
            db.Commit();
            return query.Select(x => JsonConvert.DeserializeObject<Pajera>(x.SerializedPajera));
        }

        /// <summary>
        /// Deletes by the same key AddPajera put in Id: the code when it is not null, else TempId
        /// as text.
        /// </summary>
        public void DeletePajera(Pajera pajera)
        {
            if (pajera.PAJE_CODPAJERA != null)
            {
                db.BeginTransaction();
                db.Delete<PajeraSerialized>(pajera.PAJE_CODPAJERA);
                db.Commit();
            }
            else
            {
                db.BeginTransaction();
                db.Delete<PajeraSerialized>(pajera.TempId.ToString());
                db.Commit();
            }
        }

        /// <summary>
        /// Replaces a stored pajera by deleting the matching row and re-adding it through
        /// AddPajera; when no row matches nothing is written, so this never inserts a new pajera.
        /// This lookup reads the PAJE_CODPAJERA column rather than Id.
        /// </summary>
        public void UpdatePajera(Pajera pajera)
        {
            if (pajera.PAJE_CODPAJERA != null)
            {
                db.BeginTransaction();
                var query = db.Table<PajeraSerialized>().Where(x => x.PAJE_CODPAJERA.Equals(pajera.PAJE_CODPAJERA));
                db.Commit();

                var itemToDelete = query.FirstOrDefault();
                if(itemToDelete != null)
                {
                    DeleteItem(itemToDelete);
                    AddPajera(pajera);
                }
            }

            // This check also runs after the code branch: a pajera with a code and a positive
            // TempId is found again by TempId, because the re-added row keeps it, and is replaced
            // a second time. A TempId of zero or less skips this lookup.
            if(pajera.TempId > 0)
            {
                db.BeginTransaction();
                var query = db.Table<PajeraSerialized>().Where(x => x.TempId == pajera.TempId);
                db.Commit();

                var itemToDelete = query.FirstOrDefault();
                if (itemToDelete != null)
                {
                    DeleteItem(itemToDelete);
                    AddPajera(pajera);
                }
            }
        }

        public void DeleteAllPajeras()
        {
            DeleteAll<PajeraSerialized>();
        }












        /// <summary>
        /// With a code, the key is code and campaign joined as text, e.g. code "P12" with campaign
        /// 5 gives "P125", while a null campaign adds nothing and gives "P12". Without a code the
        /// key is TempId as text, as for pajeras.
        /// </summary>
        public void AddProvider(Provider provider)
        {
            var item = new ProviderSerialized();
            if (provider.PROV_CODPAJERA != null) item.Id = provider.PROV_CODPAJERA + provider.PROV_CAMPANIA;
            else item.Id = provider.TempId.ToString();

            item.PROV_CODPAJERA = provider.PROV_CODPAJERA;
            // A null campaign, as with providers keyed by TempId, is stored as the default value.
            item.PROV_CAMPANIA = provider.PROV_CAMPANIA.GetValueOrDefault();
            item.TempId = provider.TempId;
            item.SerializedProvider = JsonConvert.SerializeObject(provider);

            AddItem(item);
        }
        /// <summary>
        /// One AddItem transaction per provider, so a failure keeps the providers already added, as
        /// in AddPajeras.
        /// </summary>
        public void AddProviders(IEnumerable<Provider> providers)
        {
            foreach (var provider in providers)
            {
                AddProvider(provider);
            }
        }

        public IEnumerable<Provider> GetProviders()
        {
            db.BeginTransaction();
            var query = db.Table<ProviderSerialized>();
            db.Commit();
            return query.Select(x => JsonConvert.DeserializeObject<Provider>(x.SerializedProvider));
        }

        /// <summary>
        /// The key is rebuilt exactly as AddProvider builds it; any other form finds no row to
        /// delete.
        /// </summary>
        public void DeleteProvider(Provider provider)
        {
            if (provider.PROV_CODPAJERA != null)
            {
                db.BeginTransaction();
                db.Delete<ProviderSerialized>(provider.PROV_CODPAJERA + provider.PROV_CAMPANIA);
                db.Commit();
            }
            else
            {
                db.BeginTransaction();
                db.Delete<ProviderSerialized>(provider.TempId.ToString());
                db.Commit();
            }
        }

        /// <summary>
        /// The lookup matches on the key built from code and campaign, the same way as AddProvider.
        /// </summary>
        public void UpdateProvider(Provider provider)
        {
            if (provider.PROV_CODPAJERA != null)
            {
                db.BeginTransaction();
                // The key comes from the provider's current values, so a row stored under an
                // earlier campaign does not match it here.
                var key = provider.PROV_CODPAJERA + provider.PROV_CAMPANIA;
                var query = db.Table<ProviderSerialized>().Where(x => x.Id.Equals(key));
                db.Commit();

                var itemToDelete = query.FirstOrDefault();
                if (itemToDelete != null)
                {
                    DeleteItem(itemToDelete);
                    AddProvider(provider);
                }
            }

            // Runs after the key branch as well; a provider whose stored key no longer matches can
            // still be found here by TempId when that is positive, and is then deleted and
            // re-added under its new key.
            if (provider.TempId > 0)
            {
                db.BeginTransaction();
                var query = db.Table<ProviderSerialized>().Where(x => x.TempId == provider.TempId);
                db.Commit();

                var itemToDelete = query.FirstOrDefault();
                if (itemToDelete != null)
                {
                    DeleteItem(itemToDelete);
                    AddProvider(provider);
                }
            }
        }

        public void DeleteAllProviders()
        {
            DeleteAll<ProviderSerialized>();
        }

        public void AddTrasiego(TrasiegoInfo trasiego)
        {
            // Only the JSON is set on the new row; no key is taken from the TrasiegoInfo here.
            var item = new TrasiegoSerialized();
            item.SerializedTrasiego = JsonConvert.SerializeObject(trasiego);

            AddItem(item);
        }

        public void AddTrasiegos(IEnumerable<TrasiegoInfo> trasiegos)
        {
            foreach (var trasiego in trasiegos)
            {
                AddTrasiego(trasiego);
            }
        }

        public IEnumerable<TrasiegoInfo> GetTrasiegos()
        {
            db.BeginTransaction();
            var query = db.Table<TrasiegoSerialized>();
            db.Commit();
            // Each stored row is deserialized back into a TrasiegoInfo, again on every enumeration
            // of the result.
            return query.Select(x => JsonConvert.DeserializeObject<TrasiegoInfo>(x.SerializedTrasiego));
        }

        public void DeleteTrasiego(TrasiegoInfo trasiego)
        {
            db.BeginTransaction();
            // Deletes by the TrasiegoInfo's own Id, so a row is removed only when its stored key
            // equals that value.
            db.Delete<TrasiegoSerialized>(trasiego.Id);
            db.Commit();
        }

        public void DeleteAllTrasiegos()
        {
            DeleteAll<TrasiegoSerialized>();
        }
        #endregion
    }
}
