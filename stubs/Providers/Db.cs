// Part of the stand-in membership and role providers (SQL Server's providers call stored
// procedures that MariaDB does not have): runs parameterized SQL on MariaDB.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using MySqlConnector;

namespace Stubs.Providers
{
    internal class Db
    {
        private readonly string connectionString;

        public Db(NameValueCollection config)
        {
            connectionString = ConfigurationManager.ConnectionStrings[config["connectionStringName"]].ConnectionString;
        }

        private T Run<T>(string sql, object[] args, Func<MySqlCommand, T> run)
        {
            using (var connection = new MySqlConnection(connectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                for (int i = 0; i < args.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, args[i]);
                }
                connection.Open();
                return run(command);
            }
        }

        /// <summary>Runs a statement whose values are @p0, @p1, ...; returns the rows it touched.</summary>
        public int Execute(string sql, params object[] args)
        {
            return Run(sql, args, c => c.ExecuteNonQuery());
        }

        public object Scalar(string sql, params object[] args)
        {
            return Run(sql, args, c => c.ExecuteScalar());
        }

        public List<T> Query<T>(string sql, Func<MySqlDataReader, T> map, params object[] args)
        {
            return Run(sql, args, c =>
            {
                var rows = new List<T>();
                using (var reader = c.ExecuteReader())
                {
                    while (reader.Read()) rows.Add(map(reader));
                }
                return rows;
            });
        }
    }
}
