/*
 * Unity component that sends parameter reads and writes through the VelroraKit singleton and
 * copies the results into the IParameter objects passed in. Reads send a comma-separated name list
 * and writes send the parameters themselves. Each response callback checks every item's status
 * with CheckResponse, and UpdateLocal copies the returned data into the matching parameters only
 * if all items succeed. The caller's callback then gets the overall result. Instance is set in
 * Awake, so it is null until this component has awoken.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class ParameterHelper : MonoBehaviour
{
    public static ParameterHelper Instance;

    private void Awake()
    {
        Debug.Log("Awake On Helper");
        Instance = this;
    }

    /// <summary>
    /// Reads another user's parameters; the callback is invoked without a null check, so it must be
    /// supplied.
    /// </summary>
    public void GetParametersById(int userId,Action<bool> callback, string eventId = null,params IParameter[] parameters)
    {
        TordeLix.Singleton<TordeLix.VelroraKit>.Instance.GetUserParameterById(userId,
            
            (bool status, ParameterResponseClass[] response, string message, int code) =>
            {
                if (status)
                {
                    status = CheckResponse(response);

                    if (status)
                    {
                        UpdateLocal(response, KGFUtility.ToDynList(parameters));
                    }
                }

                // Invoked in every case, with false when the request or any item failed.
                callback.Invoke(status);
            }, eventId, true, true, ConvertParamsToString(parameters));
    }


    /// <summary>
    /// Reads the current user's parameters and returns the request object; an eventId of -1 is sent
    /// as no event, and a null callback is allowed here.
    /// </summary>
    public RequestClass<ParameterResponseClass[]> GetParameters(
        Action<bool> callback, int eventId = -1, bool autoFire = true, bool forceRetry = true,
        params IParameter[] parameters)
    {
        return TordeLix.Singleton<TordeLix.VelroraKit>.Instance.GetParameters(
            (bool status, ParameterResponseClass[] response, string message, int code) =>
            {
            if (status)
            {
                status = CheckResponse(response);
                if (status)
                {
                    UpdateLocal(response, KGFUtility.ToDynList(parameters));
                }
            }
            callback?.Invoke(status);
            }, eventId == -1 ? null : eventId.ToString(), autoFire, forceRetry,
            ConvertParamsToString(parameters));
    }

    /// <summary>
    /// Writes parameters; with updateLocal false the response is only checked and local values stay
    /// as they were.
    /// </summary>
    public void UpdateParameters(Action<bool> callback, bool updateLocal, params IParameter[] parameters)
    {
        TordeLix.Singleton<TordeLix.VelroraKit>.Instance.PostParameters(
            (bool status, ParameterResponseClass[] response, string message, int code) =>
            {
                if (status)
                {
                    status = CheckResponse(response);

                    if (status && updateLocal)
                    {
                        UpdateLocal(response, KGFUtility.ToDynList(parameters));
                    }
                }

                callback.Invoke(status);
            }, parameters, true, true);
    }


    /// <summary>
    /// Succeeds only when every item has status 200, 201 or 204; an empty array counts as success,
    /// and the loop stops at the first other status.
    /// </summary>
    public bool CheckResponse(ParameterResponseClass[] result)
    {
        bool status = true;
        for (int i = 0; i < result.Length; i++)
        {
            if (result[i].Status != 200 && result[i].Status != 201 && result[i].Status != 204)
            {
                status = false;
                break;
            }
        }

        return status;
    }

    /// <summary>
    /// Plain top-level parameters are matched by exact name. List parameters, and children whose
    /// ParentParameter is set, resolve to the list itself and match on the name part before the
    /// first underscore, so "Items_7" feeds item Id 7 of list Items.
    /// </summary>
    public void UpdateLocal(ParameterResponseClass[] updateParameters,
        List<IParameter> parameters)
    {
        for (int i = 0; i < parameters.Count; i++)
        {
            if (!parameters[i].IsList && parameters[i].ParentParameter == null)
            {
                for (int j = 0; j < updateParameters.Length; j++)
                {
                    // Data is parsed only to read its name and values; unknown or null fields are
                    // ignored.
                    var data = JsonConvert.DeserializeObject<ParameterResponseDataClass<object>>(
                        updateParameters[j].Data.ToString(),
                        new JsonSerializerSettings()
                        {
                            NullValueHandling = NullValueHandling.Ignore,
                            MissingMemberHandling = MissingMemberHandling.Ignore
                        });
                    
                    if (parameters[i].Parameter == data.Parameter)
                    {
                        // Status 201 replaces the value with DefaultValue, and Data is
                        // re-serialized so SetLocalValue below reads the default.
                        if (updateParameters[j].Status == 201)
                        {
                            data.Value = data.DefaultValue;
                            updateParameters[j].Data = JsonConvert.SerializeObject(data);
                            Debug.LogFormat("Parameter {0} value changed with DefValue {1}", parameters[i].Parameter,
                                                                                                     data.DefaultValue);
                        }

                        // Status 204 leaves the local value untouched.
                        if (updateParameters[j].Status != 204)
                        {
                            parameters[i].SetLocalValue(updateParameters[j].Data);
                        }

                        // Only the first response with a matching name is applied.
                        break;
                    }
                }
            }
            else
            {
                // A child created by SetListUpdateValue points back to its list, so either way p
                // is the list whose values get refreshed.
                IParameter p = parameters[i].IsList
                    ? parameters[i]
                    : parameters[i].ParentParameter;

                List<KeyValuePair<int, object>> childItems = new List<KeyValuePair<int, object>>();


                for (int j = 0; j < updateParameters.Length; j++)
                {
                    var data = JsonConvert.DeserializeObject<ParameterResponseDataClass<object>>(
                        updateParameters[j].Data.ToString(), new JsonSerializerSettings() {
                            NullValueHandling = NullValueHandling.Ignore,
                            MissingMemberHandling = MissingMemberHandling.Ignore
                        });

                    // List names are compared with the text before the first '_', so they must not
                    // contain an underscore themselves.
                    string[] paramName = data.Parameter.Split('_');

                    if (paramName[0] == p.Parameter)
                    {
                        if (updateParameters[j].Status == 201)
                        {
                            data.Value = data.DefaultValue;
                            Debug.LogFormat("Parameter {0} value changed with DefValue {1}", p.Parameter,
                                                                data.DefaultValue);
                        }

                        if (updateParameters[j].Status != 204)
                        {
                            // An associative list takes its whole value from one response and
                            // stops scanning at the first match, before any numeric suffix is
                            // parsed.
                            if (p.IsAssocList())
                            {
                                Debug.LogFormat("Parameter {0} is assoc", p.Parameter);
                                p.SetAssocListLocalValue(data.Value);
                                break;
                            }
                            // Re-serializing keeps a 201 default in Data; the suffix after '_'
                            // must be an integer id, otherwise int.Parse throws.
                            updateParameters[j].Data = JsonConvert.SerializeObject(data);
                            childItems.Add(new KeyValuePair<int, object>(int.Parse(paramName[1]),
                                updateParameters[j].Data));
                        }

                    }
                }

                // Non-associative lists merge all collected items at once, so items absent from
                // this response keep their earlier values.
                if (!p.IsAssocList())
                {
                    p.SetListLocalValue(childItems);
                }

            }
        }
    }

    private string GetPostParameters(IParameter[] parameters)
    {
        Debug.Log(JsonConvert.SerializeObject(parameters));
        return JsonConvert.SerializeObject(parameters);
    }


    /// <summary>
    /// Builds the read query: a non-associative list expands to one name per id set with
    /// SetGetListId, and anything else sends its bare enum name. For example, list Items with ids 3
    /// and 5 followed by Coins gives "Items_3,Items_5,Coins".
    /// </summary>
    private static string ConvertParamsToString(IParameter[] parameters)
    {
        string query = string.Empty;

        for (int i = 0; i < parameters.Length; i++)
        {
            if (i != 0)
            {
                query += ",";
            }

            // IsList is tested first, so IsAssocList, which Parameter<T> does not support, is only
            // called on list parameters.
            if (parameters[i].IsList && !parameters[i].IsAssocList())
            {
                for (int j = 0; j < parameters[i].GetListIds().Count; j++)
                {
                    if (j != 0)
                    {
                        query += ",";
                    }

                    query += parameters[i].parameter + "_" + parameters[i].GetListIds()[j];
                }
            }
            else
            {
                query +=  parameters[i].parameter;
            }
        }

        Debug.Log(query);
        return query;
    }
}
