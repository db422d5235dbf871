/*
 * Collects parameters across calls: AddMiddleParam returns the builder for chaining, and AddParam
 * returns an array snapshot of everything added so far.
 */
using System.Collections.Generic;

public class ParameterBuilder
{
    public List<IParameter> Parameter =new List<IParameter>();

    public IParameter[] AddParam(params IParameter[] batch)
    {
        Parameter.AddRange(batch);
        return Parameter.ToArray();
    }
    public ParameterBuilder AddMiddleParam(params IParameter[] batch)
    {
        Parameter.AddRange(batch);
        return this;
    }
}
