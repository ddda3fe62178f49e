/*
 * Keeps the ScriptableObject databases passed at construction in the order given. Every lookup
 * scans them in that order, so when two databases match, the one passed first wins.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>The project's databases, looked up by their type or by the ID of an element they hold.</summary>
    public class DatabasesContainer
    {
        private readonly List<ScriptableObject> _databases;

        public DatabasesContainer(params ScriptableObject[] p_databases)
        {
            _databases = new List<ScriptableObject>(p_databases);
        }

        public T GetElement<T>(bool p_required = false)
        {
            // This is null when no database matches; with p_required, a KeyNotFoundException is
            // thrown instead.
            T database = _databases.OfType<T>().FirstOrDefault();

            if (database == null && p_required)
            {
                throw new KeyNotFoundException($"The project has no database of type {typeof(T).Name}");
            }

            return database;
        }

        public T[] GetDatabasesOfType<T>()
        {
            return _databases.OfType<T>().ToArray();
        }

        public T GetDatabaseElement<T>(UintID p_id, bool p_logMissing = true) where T : DatabaseElementSO
        {
            // Only databases declared for exactly T match: a DatabaseSO<TDerived> is not a
            // DatabaseSO<T>, since generic classes aren't covariant.
            foreach (DatabaseSO<T> database in _databases.OfType<DatabaseSO<T>>())
            {
                // Each database is told not to log, so a miss is logged once below, after all of
                // them have been searched.
                T element = database.GetElementByID(p_id, false);
                if (element != null)
                {
                    return element;
                }
            }

            if (p_logMissing)
            {
                Debug.LogError($"No database holds a {typeof(T).Name} with ID {p_id.ToHex()}");
            }

            return null;
        }
    }
}
