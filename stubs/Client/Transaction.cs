namespace Jos.Client { public static class Transaction { public static string Url; } }
