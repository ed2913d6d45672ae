/*
 * Newtonsoft.Json data shapes for cadastral query responses, where JsonProperty attributes map
 * short lowercase JSON keys onto PascalCase properties. The classes nested in CatastroClasses form
 * two trees. The distance query reaches a parcel through Coordenadas, Coord, Pc and Geo. The DNPRC
 * query reaches Dt through either Bico and Bi or the Rcdnp list, then goes down Locs, Lors and
 * Lorus to Cpp. A separate top-level Navarra response holds a flat Features list, and every type
 * is a settable property bag with no logic.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ralsaren.Data.Model.Catastro
{
    // ConsultaRCCOORDistancia
    public class CatastroClasses
    {
        /// <summary>
        /// Instances hold no data; the outer class only groups the nested types, which callers name
        /// as CatastroClasses.Coord and so on.
        /// </summary>
        public CatastroClasses() { }

        /// <summary>
        /// If the JSON has no coordenadas key, Coordenadas stays null, so each level of the chain
        /// down to Geo may need a null check.
        /// </summary>
        public class ConsultaRCCOORDistanciaResponse : BaseResponse
        {
            [JsonProperty("coordenadas")]
            public Coordenadas Coordenadas { get; set; }
        }

        public class Coordenadas
        {
            [JsonProperty("coord")]
            public Coord Coord { get; set; }
        }

        public class Coord
        {
            [JsonProperty("pc")]
            public Pc Pc { get; set; }

            [JsonProperty("geo")]
            public Geo Geo { get; set; }

            [JsonProperty("ldt")]
            public string Ldt { get; set; }
        }

        public class Geo
        {

            /// <summary>
            /// Coordinates stay as strings exactly as received, so numeric parsing, and reading
            /// them together with Srs, happen wherever they are used.
            /// </summary>
            [JsonProperty("xcen")]
            public string Xcen { get; set; }

            [JsonProperty("ycen")]
            public string Ycen { get; set; }

            [JsonProperty("srs")]
            public string Srs { get; set; }
        }

        public class Pc
        {
            [JsonProperty("pc1")]
            public string Pc1 { get; set; }

            [JsonProperty("pc2")]
            public string Pc2 { get; set; }
        }

        // ConsultaDNPRC

        public class ConsultaDnprcResponse : BaseResponse
        {
            /// <summary>
            /// Bico carries a single item while Lrcdnp carries a sequence, but both end in the same
            /// Dt type, so code that reads locations can share one path.
            /// </summary>
            [JsonProperty("bico")]
            public Bico Bico { get; set; }

            [JsonProperty("lrcdnp")]
            public Lrcdnp Lrcdnp { get; set; }
        }

        public class Bico
        {
            [JsonProperty("bi")]
            public Bi Bi { get; set; }
        }

        public class Lrcdnp
        {
            /// <summary>
            /// There is no JsonProperty here, so Newtonsoft matches the JSON key to the property
            /// name, case-insensitively by default.
            /// </summary>
            public IEnumerable<Rcdnp> Rcdnp { get; set; }
        }

        public class Bi
        {
            [JsonProperty("dt")]
            public Dt Dt { get; set; }
        }

        public class Rcdnp
        {
            [JsonProperty("dt")]
            public Dt Dt { get; set; }
        }

        public class Debi
        {
            [JsonProperty("sfc")]
            public string Sfc { get; set; }
        }

        public class Dt
        {
            public Locs Locs { get; set; }
        }

        public class Locs
        {
            [JsonProperty("lors")]
            public Lors Lors { get; set; }
        }

        public class Lors
        {
            [JsonProperty("lorus")]
            public Lorus Lorus { get; set; }
        }

        public class Lorus
        {
            [JsonProperty("cpp")]
            public Cpp Cpp { get; set; }
        }

        /// <summary>
        /// This is the bottom of the Dt chain: Cpo and Cpa reach a caller only when Dt, Locs, Lors
        /// and Lorus are all non-null.
        /// </summary>
        public class Cpp
        {
            [JsonProperty("cpo")]
            public string Cpo { get; set; }

            [JsonProperty("cpa")]
            public string Cpa { get; set; }
        }

        public class Loine
        {

            [JsonProperty("cp")]
            public string Cp { get; set; }

            [JsonProperty("cm")]
            public string Cm { get; set; }
        }

        public class Idbi
        {
            [JsonProperty("cn")]
            public string Cn { get; set; }

            [JsonProperty("rc")]
            public Rc Rc { get; set; }
        }

        public class Rc
        {
            [JsonProperty("pc1")]
            public string Pc1 { get; set; }

            [JsonProperty("pc2")]
            public string Pc2 { get; set; }

            [JsonProperty("car")]
            public string Car { get; set; }

            [JsonProperty("cc1")]
            public string Cc1 { get; set; }

            [JsonProperty("cc2")]
            public string Cc2 { get; set; }
        }

        public class Lspr
        {
            /// <summary>
            /// Declared as List rather than IEnumerable, unlike Lrcdnp.Rcdnp, so callers can index
            /// and count it directly.
            /// </summary>
            [JsonProperty("spr")]
            public List<Spr> Spr { get; set; }
        }

        public class Spr
        {
            [JsonProperty("cspr")]
            public string Cspr { get; set; }

            [JsonProperty("dspr")]
            public Dspr Dspr { get; set; }
        }

        public class Dspr
        {
            [JsonProperty("ccc")]
            public string Ccc { get; set; }

            [JsonProperty("dcc")]
            public string Dcc { get; set; }

            [JsonProperty("ip")]
            public string Ip { get; set; }

            [JsonProperty("ssp")]
            public string Ssp { get; set; }
        }
    }

    // Consulta Navarra
    public class ConsultaNavarraResponse : BaseResponse
    {
        /// <summary>
        /// Stays null, not empty, when the features key is missing from the payload.
        /// </summary>
        [JsonProperty("features")]
        public List<Feature> Features { get; set; }
    }

    // Features
    public class Feature
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("properties")]
        public Properties Properties { get; set; }
    }

    // Properties
    public class Properties
    {
        /// <summary>
        /// This is the only mapped field of a feature's properties; other keys in that JSON object
        /// are ignored during deserialization.
        /// </summary>
        [JsonProperty("nationalCadastralReference")]
        public string NationalCadastralReference { get; set; }
    }
}
