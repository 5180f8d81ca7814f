/*
 * Builds a connection from a path, deriving its ID and flags from both end tiles.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class C2020_ConnectionFactory
    {
        public static C2010_Connection CreateConnection(C2011_Path _path, Color _color, C1020_ConnectionManagerModel _model)
        {
            var connection = new C2010_Connection();
            
            connection.SetPath(_path);
            connection.ConnectionID = C2010_Connection.GetConnectionID(connection.StartObject.LocalPlace,connection.TargetObject.LocalPlace);
            // Encryption, wireless and configuration need are set if either end tile has them; TLS
            // is set only if both ends are capable.
            connection.isEncryptable = connection.StartObject.tile.UsesEncryptedConnection || connection.TargetObject.tile.UsesEncryptedConnection;
            connection.isTLS = connection.StartObject.tile.IsTLSCapable && connection.TargetObject.tile.IsTLSCapable;
            connection.isWireless = connection.StartObject.tile.WirelessConnectionOnly || connection.TargetObject.tile.WirelessConnectionOnly;
            connection.needsConfiguration = connection.StartObject.tile.NeedsConfiguration || connection.TargetObject.tile.NeedsConfiguration;
            connection.connectionColor = _color;
            connection.connectionModel = _model;
            // Seeds the stored correctness with the connection's state at creation.
            connection.oldCorrectness = connection.IsCorrectAndReady();


            return connection;
        }
    }
}
