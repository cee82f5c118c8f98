// Commands carried in elemData1 by the trade and dialog buttons.
public class DialogOption
{
	public static string CMD_TRADE_MODE_BUY = "TradeModeBuy";
	public static string CMD_TRADE_MODE_SELL = "TradeModeSell";
	public static string CMD_TRADE_DONE = "TradeDone";
	public static string CMD_BUY = "Buy";
	public static string CMD_BUY_CONFIRM = "BuyConfirm";
	public static string CMD_SELL = "Sell";
	public static string CMD_SELL_CONFIRM = "SellConfirm";
	public static string CMD_TRADE_CANCEL = "TradeCancel";
}
