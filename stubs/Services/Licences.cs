// Stand-in for the two licence servers the app asks whether Pro was paid for; both refuse every licence, as the
// billing stand-in answers unpaid. Gumroad's licence API (POST api.gumroad.com/v2/licenses/verify, form product_id,
// license_key) answers 404 with {"success": false, "message"}; the app's purchase check (licensing.example/
// check_license?packageName&productId&token, a Play Developer API purchases.products.get) answers the purchase as
// cancelled (purchaseState 1).
using System.Text.Json.Nodes;

namespace Services;

static class Licences
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/api.gumroad.com/v2/licenses/verify", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            string message = string.IsNullOrEmpty(form["license_key"]) ? "You must provide a license key." : "That license does not exist for the provided product.";
            return Http.Json(new JsonObject { ["success"] = false, ["message"] = message }, 404);
        });

        app.MapGet("/licensing.example/check_license", (string packageName, string productId, string token) => new[] { packageName, productId, token }.Any(string.IsNullOrEmpty)
            ? Http.Json(new JsonObject { ["error"] = new JsonObject { ["code"] = 400, ["message"] = "Invalid Value" } }, 400)
            : Http.Json(new JsonObject { ["kind"] = "androidpublisher#productPurchase", ["productId"] = productId, ["purchaseState"] = 1, ["consumptionState"] = 0 }));
    }
}
