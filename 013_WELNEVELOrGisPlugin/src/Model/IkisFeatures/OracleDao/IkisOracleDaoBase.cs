/*
 * Runs the select queries shared by the Oracle feature DAOs. A subclass constructor sets the key
 * column, table name, column list and, if needed, Filter. CreateFeature then maps each row. Each
 * Find method builds the SQL text, runs the reader on a separate task and collects the features.
 * It returns the list, or null on failure. Exact type checks add a KC_TMI_TYP condition for
 * CampOracleDao and TermActionOracleDao.
 */
namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using Microsoft.Extensions.Logging;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.LogHelpers;

public abstract class IkisOracleDaoBase : IkisDaoBase
{
    [SuppressMessage("Major Code Smell", "S3962:\"readonly\" should be used for variables that are only assigned in the constructor", Justification = "<Pending>")]
    private readonly ILogger<IkisOracleDaoBase> Logger;

    /// <summary>
    /// The key column used by FindById and LoadEmbedded. Subclass constructors set it before any
    /// query runs.
    /// </summary>
    protected string IdFieldName;

    /// <summary>
    /// The table name, placed straight into the SQL text of every query.
    /// </summary>
    protected string TableName;

    /// <summary>
    /// A comma-separated column list for every select. CreateFeature can only read columns named
    /// here.
    /// </summary>
    protected string SelectFields;

    protected IkisOracleDaoBase(OrModel orModel, OrGISPluginProperties properties) : base(orModel, properties)
    {
        this.Logger = ApplicationLogging.CreateLogger<IkisOracleDaoBase>();
    }

    /// <summary>
    /// Maps the reader's current row to one feature, called once per row inside the read loops.
    /// </summary>
    protected abstract MapFeature CreateFeature(Oracle.ManagedDataAccess.Client.OracleDataReader reader);

    /// <summary>
    /// The connection state comes from the shared DaoHelper instance, not from a connection held by
    /// this object.
    /// </summary>
    protected override bool IsConnected => DaoHelper.Instance.IsDbConnected;

    [SuppressMessage("Sonar", "S3776:Cognitive Complexity of methods should not be too high", Justification = "<Pending>")]
    [SuppressMessage("Globalization", "CA1307:Specify StringComparison for clarity", Justification = "<Pending>")]
    [SuppressMessage("Globalization", "CA1310:Specify StringComparison for correctness", Justification = "<Pending>")]
    [SuppressMessage("Maintainability", "CA1508:Avoid dead conditional code", Justification = "<Pending>")]
    protected override async Task<List<MapFeature>?> FindById(long id)
    {
        // Only the id is bound as a parameter. The table, fields and key column are joined into
        // the text.
        string Cmd = "select " + this.SelectFields + " from " + this.TableName + " where " + this.IdFieldName + " = :id1";

        this.Logger.LogDebug("+ " + this.TableName);
        // The query runs on a separate task so the caller can await it. The "-" debug line below
        // is written once the task has been started, not when it finishes.
        var t = Task.Factory.StartNew(() =>
        {
            try
            {
                using OracleCommand cmd = OracleDbHelper.GetTextCommand(Cmd);
                cmd.Parameters.Add("id1", id);
                this.Logger.LogDebug("{0}={1}", this.IdFieldName, id);
                var Cnt = 0;
                var ret = new List<MapFeature>();
                using (var r = OracleDbHelper.ExecuteReader(cmd))
                {
                    // Several rows can match the id, so the result is a list. No match gives an
                    // empty list, not null.
                    while (r.Read())
                    {
                        Cnt++;
                        ret.Add(this.CreateFeature(r));
                    }

                    r.Close();
                }

                this.Logger.LogDebug("Nacteno {0}", Cnt);
                return ret;
            }
            catch (Exception e)
            {
                // Any failure is logged and turned into a null result, so callers must treat null
                // as an error, distinct from an empty list.
                this.Logger.LogError(e, "Oracle reader");
                return null;
            }
        });

        this.Logger.LogDebug("-");
        return await t;
    }

    protected override async Task<List<MapFeature>?> FindInExtent(double x1, double y1, double x2, double y2, CancellationToken token)
    {
        // SDO_FILTER with element info (1,1003,3) takes an Oracle Spatial rectangle given by two
        // corners. querytype=WINDOW with SDO_FILTER applies only the index-based primary filter,
        // so a row matches when its bounding box touches the window.
        string Cmd = "select " + this.SelectFields + " from " + this.TableName
            + " where SDO_FILTER(SHAPE, mdsys.sdo_geometry(2003,NULL,NULL,mdsys.sdo_elem_info_array(1,1003,3),mdsys.sdo_ordinate_array(:x1, :y1, :x2, :y2))"
            + ",'querytype=WINDOW') = 'TRUE'";

         this.Logger.LogDebug("+ " + this.TableName);
        // Filter is raw SQL set by a subclass and joined with AND. For TermActionOracleDao it
        // keeps only rows with PLATI_DO later than SYSDATE.
        if (!string.IsNullOrEmpty(this.Filter))
        {
            Cmd += " AND " + this.Filter.Trim();
        }

        // The filter circle adds its SQL only while it is active and has an expression. FindAll
        // and LoadEmbedded do not apply it.
        if (this.OrModel.FilterCircle is { IsActive: true, OracleFilterExpression: not null })
        {
            Cmd += " AND " + this.OrModel.FilterCircle.OracleFilterExpression;
        }

        // These are exact type checks, so a class derived from CampOracleDao or
        // TermActionOracleDao would not get these conditions.
        if (this.GetType() == typeof(CampOracleDao))
        {
            Cmd += " AND KC_TMI_TYP = 6";
        }

        if (this.GetType() == typeof(TermActionOracleDao))
        {
            Cmd += " AND KC_TMI_TYP != 6";
        }

        // The token is also passed to StartNew. If it is cancelled before the task starts, the
        // await below throws instead of returning null.
        var t = Task.Factory.StartNew(() =>
        {
            try
            {
                using OracleCommand? cmd = OracleDbHelper.GetTextCommand(Cmd);
                // Each coordinate is negated and the axes swapped before binding: :x1 gets -y1 and
                // :y1 gets -x1. Example: x1 = -740000 and y1 = -1045000 bind :x1 = 1045000 and :y1
                // = 740000.
                cmd.Parameters.Add("x1", -y1);
                cmd.Parameters.Add("y1", -x1);
                cmd.Parameters.Add("x2", -y2);
                cmd.Parameters.Add("y2", -x2);
                this.Logger.LogDebug("x1={0} y1={1} x2={2} y2={3} filter={4}", x1, y1, x2, y2, this.Filter ?? "-");
                var ret = new List<MapFeature>();
                var Cnt = 0;
                using (var r = OracleDbHelper.ExecuteReader(cmd))
                {
                    while (r.Read())
                    {
                        // Cancellation inside the read loop throws within the try, where the catch
                        // turns it into a null result.
                        token.ThrowIfCancellationRequested();
                        Cnt++;
                        ret.Add(this.CreateFeature(r));
                    }

                    r.Close();
                }

                this.Logger.LogDebug("Nacteno {0}", Cnt);
                return ret;
            }
            catch (Exception)
            {
                // Any error here, cancellation included, gives null without a log entry, unlike
                // the other Find methods.
                return null;
            }
        }, token);

        this.Logger.LogDebug("-");
        return await t;
    }

    [SuppressMessage("Maintainability", "CA1508:Avoid dead conditional code", Justification = "<Pending>")]
    [SuppressMessage("Globalization", "CA1307:Specify StringComparison for clarity", Justification = "<Pending>")]
    [SuppressMessage("Globalization", "CA1310:Specify StringComparison for correctness", Justification = "<Pending>")]
    protected override async Task<List<MapFeature>?> FindAll()
    {
        // Cmd is captured by the lambda and extended inside the task, before the command is
        // created from it.
        string Cmd = "select " + this.SelectFields + " from " + this.TableName;
        this.Logger.LogDebug("+ " + this.TableName);

        var t = Task.Factory.StartNew(() =>
        {
            try
            {
                // The type conditions open the WHERE clause. For TermActionOracleDao the statement
                // ends as "WHERE KC_TMI_TYP != 6 AND PLATI_DO > SYSDATE".
                if (this.GetType() == typeof(CampOracleDao))
                {
                    Cmd += " WHERE KC_TMI_TYP = 6";
                }

                if (this.GetType() == typeof(TermActionOracleDao))
                {
                    Cmd += " WHERE KC_TMI_TYP != 6";
                }

                // Contains(" WHERE ") is case-sensitive and finds only the uppercase clause added
                // just above, because the base text has no where.
                if (!string.IsNullOrEmpty(this.Filter))
                {
                    // Filter is trimmed and added as raw SQL text, as in FindInExtent.
                    Cmd += (Cmd.Contains(" WHERE ") ? " AND " : " WHERE ") + this.Filter.Trim();
                }

                // The type condition is part of the text before the command is made from it.
                using OracleCommand cmd = OracleDbHelper.GetTextCommand(Cmd);

                var Cnt = 0;
                var ret = new List<MapFeature>();
                using (var r = OracleDbHelper.ExecuteReader(cmd))
                {
                    while (r.Read())
                    {
                        Cnt++;
                        ret.Add(this.CreateFeature(r));
                    }

                    r.Close();
                }

                this.Logger.LogDebug("Nacteno {0}", Cnt);
                return ret;
            }
            catch (Exception e)
            {
                this.Logger.LogError(e, "Oracle reader");
                return null;
            }
        });

        this.Logger.LogDebug("-");
        return await t;
    }

    [SuppressMessage("Globalization", "CA1307:Specify StringComparison for clarity", Justification = "<Pending>")]
    [SuppressMessage("Globalization", "CA1310:Specify StringComparison for correctness", Justification = "<Pending>")]
    [SuppressMessage("Maintainability", "CA1508:Avoid dead conditional code", Justification = "<Pending>")]
    protected override async Task<List<MapFeature>?> LoadEmbedded(List<long> ids)
    {
        // A null or empty id list returns null at once, without a query.
        if (ids == null || !ids.Any())
        {
            return null;
        }
        // Ids are written into the SQL text as a comma list. Ids [5, 8] on FireUnitOracleDao give
        // "where K_JPO in (5,8)". Filter is not applied in this method.
        string Cmd = $"select {this.SelectFields} from {this.TableName} where {this.IdFieldName} in ({string.Join(",", ids)})";

        this.Logger.LogDebug("+ " + this.TableName);

        var t = Task.Factory.StartNew(() =>
        {
            try
            {
                // The type conditions join with AND, because the id list has already opened the
                // WHERE clause.
                if (this.GetType() == typeof(CampOracleDao))
                {
                    Cmd += " AND KC_TMI_TYP = 6";
                }

                if (this.GetType() == typeof(TermActionOracleDao))
                {
                    Cmd += " AND KC_TMI_TYP != 6";
                }

                // The type condition is part of the text before the command is made from it.
                using OracleCommand cmd = OracleDbHelper.GetTextCommand(Cmd);

                var Cnt = 0;
                var ret = new List<MapFeature>();
                using (var r = OracleDbHelper.ExecuteReader(cmd))
                {
                    while (r.Read())
                    {
                        Cnt++;
                        ret.Add(this.CreateFeature(r));
                    }

                    r.Close();
                }

                this.Logger.LogDebug("Nacteno {0}", Cnt);
                return ret;
            }
            catch (Exception e)
            {
                this.Logger.LogError(e, "Oracle reader");
                return null;
            }
        });

        this.Logger.LogDebug("-");
        return await t;
    }
}
