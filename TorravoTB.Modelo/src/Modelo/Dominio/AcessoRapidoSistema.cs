/*
 * Holds the favourite commands for quick access as a list of strings, which stays null until
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace Torravo.TB.Modelo.Dominio
{
    public class AcessoRapidoSistema
    {
        public List<String> ComandosFavoritos { get; set; }
    }
}
