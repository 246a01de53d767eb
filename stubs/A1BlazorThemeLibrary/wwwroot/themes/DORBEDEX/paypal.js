// Blank placeholder for the maker's DORBEDEX PayPal script; campus.js stands in for what the campus calls of it.
