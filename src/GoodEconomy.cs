/*
 * Pairs one good with the economy used to buy it.
 */
using TordeLix;
public class GoodEconomy
{
    public Economy economy;
    public GoodClass good;
}
